using UnityEngine;

/// <summary>
/// Lightning bolt of the third spell slot (RightSection.createThunder): hurts every enemy its
/// trigger touches, then goes after a second.
/// </summary>
public class ThunderMagic : MonoBehaviour
{
    public void play()
    {
        TDGameManager.getInstance().playSfx("skill_thunder");
        Destroy(this.gameObject, 1f);
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "enemy")
        {
            collider.SendMessage("hurtByWeapon", 2004, SendMessageOptions.DontRequireReceiver);
        }
    }
}

/// <summary>
/// One strike of the storm (RightSection.createStorm, which destroys it after a second): hurts
/// every enemy its trigger touches.
/// </summary>
public class ThunderStorm : MonoBehaviour
{
    public void play()
    {
        TDGameManager.getInstance().playSfx("skill_thunder");
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "enemy")
        {
            collider.SendMessage("hurtByWeapon", 2104, SendMessageOptions.DontRequireReceiver);
        }
    }
}
