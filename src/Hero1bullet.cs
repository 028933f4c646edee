/*
 * Waits for contact with an object that has the target tag, hurts enemies that are still alive,
 * shows a short blood effect and removes itself. A regular poll also removes it once it leaves the
 * screen.
 */
using UnityEngine;
using DG.Tweening;

public class Hero1bullet : MonoBehaviour
{
    GameObject explode;
    float damage;
    string targetTag;
    // Use this for initialization
    void Start()
    {
        explode = GameObject.Find("bloodeffect");
    }

    public void init(string _targetTag, float _damage)
    {
        targetTag = _targetTag;
        damage = _damage;
        // Polling starts at once and repeats every 0.2 s, so a bullet that misses is removed after
        // it leaves the view.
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
        if (hit.tag == targetTag)
        {
            // Enemies already at 0 HP are passed through and do not consume the bullet.
            if (targetTag.Equals("enemy")&& hit.GetComponent<EnemyBase>().getHp()>0)
            {
                hit.gameObject.SendMessage("hurt", damage, SendMessageOptions.DontRequireReceiver);


                GameObject blood = Instantiate(explode, transform.position, Quaternion.identity);

                Destroy(this.gameObject);
                DestroyObject(blood, 0.4f);
            }                
        }
    }  
}
