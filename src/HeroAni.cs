/*
 * Relays animation events on a child object: attack calls the parent SurppoterBase, and attackEx
 * sends attackEX upward.
 */
using UnityEngine;

public class HeroAni : MonoBehaviour
{
    AudioSource attackSound;

    public void attack()
    {
        transform.parent.GetComponent<SurppoterBase>().attack();
    }

    public void attackEx()
    {
        transform.parent.SendMessage("attackEX");
    }
}
