/*
 * A falling bomb that explodes when it reaches the ground or hits an object carrying its target
 * tag, and is removed without exploding once it leaves the screen. init must be called to set the
 * target and start CheckPos polling every 0.1 s. Each explosion spawns a 0.4 s effect cloned from
 * the scene template and plays a sound.
 */
using UnityEngine;

public class Bomber : MonoBehaviour
{
    public float damage;
    GameObject acideffect;
    string targetTag;
    float fOrgY;
    // Use this for initialization
    void Start()
    {
        acideffect = GameObject.Find("hero5bombeffect");
        fOrgY = -2.06f;
    }
    public void init(string _targetTag, float _damage)
    {
        targetTag = _targetTag;
        damage = _damage;
        InvokeRepeating("CheckPos", 0, 0.1f);
    }

    void CheckPos()
    {
        Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);
        // Leaving the camera's pixel rectangle on any side removes the bomb, with no effect or
        // sound.
        if (screenPos.x < 0 || screenPos.x > Screen.width || screenPos.y < 0 || screenPos.y > Screen.height)
        {
            Destroy(gameObject);
        }

        // 在地面爆炸
        if (transform.position.y < fOrgY)
        {
            GameObject effect = Instantiate(acideffect, transform.position, Quaternion.identity);
            Destroy(gameObject);

            Destroy(effect, 0.4f);
            TDGameManager.getInstance().playSfx("explosion");
        }
    }
    void OnTriggerEnter2D(Collider2D collider)
    {
        GameObject target = collider.gameObject;
        if (target.tag == targetTag)
        {
            float[] cHurtInfo = new float[3] { damage, transform.position.x, transform.position.y };

            // Player targets receive the damage plus the hit position as a three-float array;
            // enemy targets receive only the damage value.
            if (targetTag.Equals("Player"))
            {
                target.gameObject.SendMessage("hurt", cHurtInfo, SendMessageOptions.DontRequireReceiver);
            }
            if (targetTag.Equals("enemy"))
            {
                target.gameObject.SendMessage("hurt", damage, SendMessageOptions.DontRequireReceiver);
            }

            GameObject effect = Instantiate(acideffect, transform.position + new Vector3(0, 0.2f, 0), Quaternion.identity);
            Destroy(gameObject);
            Destroy(effect, 0.4f);
            TDGameManager.getInstance().playSfx("explosion");
        }
    }

}
