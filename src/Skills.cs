/*
 * Implements spell effects that hurt enemies by sending "hurtByWeapon" with a skill code to
 * colliders tagged "enemy". Some effects hit on trigger contact, and FireMagic scans an area every
 * 0.5 s. Outside code starts them by calling ground() or play(). Each removes itself after a fixed
 * time or after a duration read from the skill table for the selected magic.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class FireBall1 : MonoBehaviour
{
    /// <summary>
    /// Contact only does damage after ground() has set this.
    /// </summary>
    bool onGround;
    public FireBall1() { }

    // Use this for initialization
    void Start()
    {
        onGround = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ground()//碰撞地面时执行
    {
        onGround = true;
        // Enables the box collider so that enemies touching it in the next 0.1 s are hit before
        // the object is destroyed.
        GetComponent<BoxCollider2D>().enabled = true;
        Destroy(this.gameObject, 0.1f);
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "enemy")
        {
            if (onGround)
            {
                collider.SendMessage("hurtByWeapon", 2103);
            }
        }
    }
}

public class FireMagic : MonoBehaviour
{
    AudioSource tfiremusic;
    bool isAffecting = true;
    float fireovertime = 4f;
    public FireMagic() { }

    void Start()
    {

    }

    void Update()
    {

    }

    public void play()
    {
        // Keeps the returned AudioSource so the looping sound can be stopped before the fire ends.
        tfiremusic=TDGameManager.getInstance().playSfx("skill_fire");
        StartCoroutine("burning");
        // The nFireMagicRadius value of the selected skill is used as a lifetime in seconds.
        Destroy(this.gameObject, Singleton<DBTableManager>.Instance.defineSkills[GameData.getInstance().cMagic2].nFireMagicRadius);
        // The sound stops 0.1 s before destruction; with a value of 4, the sound stops at 3.9 s
        // and the object goes at 4 s.
        fireovertime = Singleton<DBTableManager>.Instance.defineSkills[GameData.getInstance().cMagic2].nFireMagicRadius - 0.1f;
        StartCoroutine("waitfireover");
    }

    IEnumerator waitfireover()
    {
        yield return new WaitForSeconds(fireovertime);
        if (tfiremusic!=null )
        {
            tfiremusic.Stop();
        }
      
    }

    void over()
    {
        isAffecting = false;
    }

    IEnumerator burning()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            // Every 0.5 s it hits enemies in a box 0.4 wide, from 0.3 to 1 above the fire. For a
            // fire at (1, 0) that box spans (0.8, 0.3) to (1.2, 1). The loop ends when the object
            // is destroyed.
            Collider2D[] ray2ds = Physics2D.OverlapAreaAll(new Vector2(transform.position.x - 0.2f, transform.position.y + 0.3f), new Vector2(transform.position.x + 0.2f, transform.position.y + 1f));
            foreach (Collider2D collider in ray2ds)
            {
                if (collider.tag == "enemy")
                {
                    collider.SendMessage("hurtByWeapon", 2003, SendMessageOptions.DontRequireReceiver);  //1001~1016 近战武器 ； 1101~1116 射弹武器 ； 2001~ 2016 技能
                }
            }
        }
    }
}

public class FireMagicsmall : MonoBehaviour
{
    bool isAffecting = true;
    public FireMagicsmall() { }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void play()
    {
        StartCoroutine("burning");
        Destroy(this.gameObject, 6f);
    }

    void over()
    {
        isAffecting = false;
    }

    IEnumerator burning()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.3f);
            // Damages the parent object with code 88 every 0.3 s. Over the 6 s lifetime that is
            // about 20 ticks, and the object needs a parent.
            transform.parent.gameObject.SendMessage("hurtByWeapon", 88, SendMessageOptions.DontRequireReceiver);  //1001~1016 近战武器 ； 1101~1116 射弹武器 ； 2001~ 2016 技能
        }
    }
}

public class IceBurge : MonoBehaviour
{
    GameObject dust;
    bool onGround;
    public IceBurge() { }

    // Use this for initialization
    void Start()
    {
        dust = GameObject.Find("dustori");
        onGround = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// despos is where the dust appears. The iceberg fades over 1.5 s and is destroyed at 2 s,
    /// together with the dust.
    /// </summary>
    public void ground(Vector3 despos)//地面特效
    {
        TDGameManager.getInstance().playSfx("iceburge");
        onGround = true;
        GameObject effect = Object.Instantiate(dust, despos, Quaternion.identity);
        transform.GetComponent<SpriteRenderer>().DOFade(0, 1.5f);
        Destroy(effect, 2f);
        Destroy(this.gameObject, 2f);
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        // Damages on contact whether or not it has landed.
        if (collider.tag == "enemy")
        {
            collider.SendMessage("hurtByWeapon", 2102);
        }
    }
}

public class IceBurge1 : MonoBehaviour
{
    GameObject dust;
    bool onGround;
    public IceBurge1() { }

    // Use this for initialization
    void Start()
    {
        dust = GameObject.Find("iceburgdust_ori");
        onGround = false;
    }

    public void ground(Vector3 despos)//地面特效
    {
        TDGameManager.getInstance().playSfx("iceburge");
        onGround = true;
        GameObject effect = Object.Instantiate(dust, despos, Quaternion.identity);
        Destroy(effect, 2f);
        Destroy(this.gameObject, 2f);
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        // Unlike IceBurge, this one only damages while falling; after ground() it stops.
        if (collider.tag == "enemy" && !onGround)
        {
            collider.SendMessage("hurtByWeapon", 2102);
        }
    }
}

public class IceMagic1 : MonoBehaviour
{
    bool isAffecting = true;
    public IceMagic1() { }
    void Start()
    {

    }

    void Update()
    {

    }

    public void play()//效果
    {
        TDGameManager.getInstance().playSfx("skill_ice");
        // Lifetime in seconds comes from nIceMagicTime of the selected ice skill.
        Destroy(this.gameObject, Singleton<DBTableManager>.Instance.defineSkills[GameData.getInstance().cMagic1].nIceMagicTime);
    }

    void over()
    {
        // After this runs, enemies that enter are no longer frozen or hit.
        isAffecting = false;
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "enemy"&&isAffecting)
        {
            collider.SendMessage("frozon");//怪物sprt变蓝
            collider.SendMessage("hurtByWeapon", 2002);//怪物减速
        }
    }
}
