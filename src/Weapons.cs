/*
 * Two prop behaviours: PickupBottle does nothing, and RollingBall spins steadily.
 */
using UnityEngine;

public class PickupBottle : MonoBehaviour
{
    public PickupBottle() { }

    void Start()
    {

    }

    void Update()
    {

    }
}

public class RollingBall : MonoBehaviour//滚动的物品
{
    public RollingBall() { }

    void Start()
    {

    }

    void FixedUpdate()
    {
        // Turns 10 degrees clockwise each physics step, which is 500 degrees per second at the
        // default 0.02 s step.
        transform.Rotate(0, 0, -10);
    }
}
