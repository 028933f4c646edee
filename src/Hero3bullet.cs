/*
 * A projectile that can hit either side. On touching an object with its target tag, it hurts that
 * object, shows a short effect and destroys itself. A poll every 0.2 s, started by init, removes
 * it once it leaves the screen.
 */
using UnityEngine;
using DG.Tweening;

public class Hero3bullet : MonoBehaviour
{
    GameObject explode;
    float damage;
    string targetTag;
    // Use this for initialization
    void Start()
    {
        explode = GameObject.Find("hero3bulleteffect");
    }

    public void init( string _targetTag,float _damage)
    {
        targetTag = _targetTag;
        damage = _damage;
        InvokeRepeating("CheckPos", 0, 0.2f);
    }

    void CheckPos()
    {
        Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);

        if (screenPos.x < 0 || screenPos.x > Screen.width || screenPos.y < 0 || screenPos.y > Screen.height)
        {
            Destroy(this.gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        GameObject hit = collider.gameObject;

        // Any tag match consumes the bullet; there is no HP check as in Hero1bullet.
        if (hit.tag == targetTag)
        {
            // Players get the damage plus the bullet's x and y, e.g. {5, 1.2, -0.4}, while enemies
            // get only the float.
            float[] _damage = new float[] { damage,transform.position.x,transform.position.y};
            if (targetTag.Equals("Player"))
            {
                hit.gameObject.SendMessage("hurt", _damage, SendMessageOptions.DontRequireReceiver);
            }

            if (targetTag.Equals("enemy"))
            {
                hit.gameObject.SendMessage("hurt", damage, SendMessageOptions.DontRequireReceiver);
            }

            GameObject blood = Instantiate(explode, transform.position + new Vector3(0, 0.2f, 0), Quaternion.identity);

            Destroy(this.gameObject);
            DestroyObject(blood, 0.07f);
        }
    }
}
