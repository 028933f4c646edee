/*
 * Defines enemy types built on EnemyBase and the projectiles some of them fire. Each enemy
 * overrides initOther to set its detection range, melee mode or attack sound and to look up
 * template objects in the scene by name. Some enemies also override dieAnimEX to fade out with
 * DOTween. Ranged enemies clone a template in attackEX and hand it a target tag and damage.
 * Projectiles then destroy themselves on hitting that tag or leaving their area, sending "hurt" to
 * what they hit. stone_snow turns into a new snowmansmall enemy when it falls low enough, so
 * initOther and the scene templates must be in place before any attack or spawn uses them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

/************** 新怪物脚本添加后要在Inspector面板上加上PolygonCollider2D *********************/

public class Witcher1 : EnemyBase
{
    GameObject wbullet;//远程攻击子弹
    /// <summary>
    /// Detection distance used once the witch is at or left of x = 6. Each instance draws it once
    /// in initOther, somewhere in 5 to 5.5.
    /// </summary>
    float farDetectDis;
    public Witcher1() { }

    protected override void initOther(DefineMonster _info)
    {
        base.initOther(_info);
        farDetectDis = Random.Range(5f, 5.5f);
        // GameObject.Find returns null when no active object has this name, and attackEX then has
        // no template to clone.
        wbullet = GameObject.Find("witherbullet");
    }

    /// <summary>
    /// Switches the detection range every frame by position. At x = 7 the range is 1; at x = 5.9 it
    /// is the drawn far distance, for example 5.2.
    /// </summary>
    void Update()
    {
        if (this.transform.position.x > 6)
        {
            detectDis = 1;
        }
        else
        {
            detectDis = farDetectDis;
        }
    }

    public override void dieAnimEX()
    {
        // The coroutine is started by its name string, so the string must stay equal to the method
        // name below.
        StartCoroutine("dead");
    }

    IEnumerator dead()//动画执行完删除，动作协程执行
    {
        // Waits 1 s and then fades alpha to 0 over 1 s, about 2 s after death in all; the object
        // itself is not destroyed here.
        yield return new WaitForSeconds(1);
        GetComponent<SpriteRenderer>().DOFade(0.0f, 1.0f);
    }

    public void attackEX()//攻击时执行
    {
        GameObject newbullet = Object.Instantiate(wbullet, this.transform.position, Quaternion.identity);
        // Aims the bullet at objects tagged "Player" with this enemy's damage; init also starts
        // the bullet's position check.
        newbullet.GetComponent<stone_witcher>().init("Player", damage);
        // Slides the bullet to x = -6 in 0.5 s. stone_witcher destroys itself at x <= -6, so a
        // bullet that hits nothing disappears within one 0.2 s check of the tween ending.
        newbullet.transform.DOMoveX(-6, 0.5f);
    }
}

public class dogman : EnemyBase
{
    public dogman() { }
    protected override void initOther(DefineMonster _info)
    {
        base.initOther(_info);
        // A short 0.4 range replaces the base value, so the dogman only attacks when nearly
        // touching its target.
        detectDis = 0.4f;
        mode2 = 1;//1近战
        attackSFX = "hitsword1";
    }
}

public class sherembig : EnemyBase
{
    GameObject sheremsmall;
    float farDetectDis;//随机
    public sherembig() { }
    protected override void initOther(DefineMonster _info)
    {
        base.initOther(_info);
        // The int overload of Random.Range excludes its maximum, so this yields 6 or 7, never 8.
        farDetectDis = Random.Range(6, 8);
        sheremsmall = GameObject.Find("sheremsmall");
    }

    void Update()
    {
        if (this.transform.position.x > 6)
        {
            detectDis = 1;
        }
        else
        {
            detectDis = farDetectDis;
        }
    }

    public override void dieAnimEX()//当怪物被杀死时，执行的动画函数
    {
        StartCoroutine("deadex");
    }

    IEnumerator deadex()
    {
        yield return new WaitForSeconds(1);
        GetComponent<SpriteRenderer>().DOFade(0.0f, 1.0f);
    }

    public void attackEX()//攻击时执行
    {
        // Runs the base attack first; the spawn of a small unit below is in addition to it.
        attack();
        // Places the clone 0.3 to 0.5 left of this enemy and up to 0.1 above or below it.
        GameObject newsmall = Object.Instantiate(sheremsmall, this.transform.position - new Vector3(Random.Range(0.3f, 0.5f), Random.Range(-0.1f, 0.1f), 0.0f), Quaternion.identity);
        // A clone keeps the template's active state, so it is switched on explicitly before it
        // gets messages.
        newsmall.SetActive(true);
        // Assigns the monster definition at index 99 straight to info.
        newsmall.GetComponent<sheremsmall>().info = Singleton<DBTableManager>.Instance.defineMonsters[99];
        // One sorting step above the parent, so the new unit draws in front of the one that
        // spawned it.
        newsmall.GetComponent<SpriteRenderer>().sortingOrder = sp.sortingOrder + 1;
        newsmall.SendMessage("startMove");
        // The "enemy" tag is what projectiles, skills and wait30 check before acting on this unit.
        newsmall.tag = "enemy";
    }
}

public class sheremsmall : EnemyBase
{
    public sheremsmall() { }
    protected override void initOther(DefineMonster _info)
    {
        base.initOther(_info);
        // Starts a 30 s lifetime timer.
        StartCoroutine("wait30");//存在时间
    }
    IEnumerator wait30()
    {
        yield return new WaitForSeconds(30);
        // The acid effect is cloned and removed after 1 s whatever the tag is.
        GameObject tacid = GameObject.Find("acideffect");
        tacid = Instantiate(tacid, transform.position, Quaternion.identity);
        Destroy(tacid, 1);
        // Only a unit still tagged "enemy" is removed and reported. With any other tag the effect
        // plays, but the object stays.
        if (this.tag == "enemy")
        {
            Destroy(this.gameObject);
            // Destroy is deferred to the end of the frame, so this lookup and message still run
            // after it.
            GameObject.Find("wallhitarea").SendMessage("checkwin");
        }
    }
    void Update()
    {

    }

    public override void dieAnimEX()//当怪物被杀死时，执行的动画函数
    {
        StartCoroutine("deadex");
    }

    IEnumerator deadex()
    {
        yield return new WaitForSeconds(1);
        GetComponent<SpriteRenderer>().DOFade(0.0f, 1.0f);
    }

}

public class shielderman : EnemyBase
{
    public shielderman() { }
    protected override void initOther(DefineMonster _info)
    {
        base.initOther(_info);
        // Same melee mode value and 0.4 range as dogman.
        mode2 = 1;
        detectDis = 0.4f;
    }
    public void attackEX()//攻击时执行
    {
        attack();
    }
}

public class snake : EnemyBase
{
    public snake() { }

    protected override void initOther(DefineMonster _info)
    {
        base.initOther(_info);
        detectDis = 0.4f;
        attackSFX = "hitacid";
    }

    public override void dieAnimEX()//当怪物被杀死时，执行的动画函数
    {
        // Detaches the shadow first, so the jump, flip and squash below move only the snake's
        // sprite.
        shadow.transform.parent = transform.parent;
        Sequence seq = DOTween.Sequence();
        // Rises 0.4 in 0.2 s; deadex runs when this move completes, while the scale sequence is
        // still playing.
        transform.DOMoveY(transform.position.y + 0.4f, 0.2f).OnComplete(deadex);
        transform.DORotate(new Vector3(0, 0, 180), 0.2f, true);
        // Both scale targets are computed now from the current scale: first 1.3 times, then back
        // to the original, 0.4 s in total.
        seq.Append(transform.DOScaleY(transform.localScale.y * 1.3f, 0.2f));       //压缩
        seq.Append(transform.DOScaleY(transform.localScale.y * 1.0f, 0.2f));
        seq.Play();
    }

    void deadex()
    {
        // Reattaches the shadow, so it follows the snake again, and lifts it 0.1 before both fade
        // out over 1 s.
        shadow.transform.parent = transform;
        shadow.transform.Translate(0, 0.1f, 0);
        GetComponent<SpriteRenderer>().DOFade(0.0f, 1.0f);
        shadow.GetComponent<SpriteRenderer>().DOFade(0.0f, 1.0f);
    }
}

public class snowmansmall : EnemyBase
{
    GameObject stone;//acidori
    public snowmansmall() { }
    protected override void initOther(DefineMonster _info)
    {
        base.initOther(_info);
        // Stores the active scene object named "acidori", or null if none exists.
        stone = GameObject.Find("acidori");
    }

    /// <summary>
    /// Only performs the base attack.
    /// </summary>
    public void attackEX()//攻击时执行
    {
        attack();
    }
}

public class stone_W : MonoBehaviour
{
    public float damage;//伤害值
    GameObject explode;
    GameObject acideffect;
    string targetTag;

    public stone_W() { }

    void Start()
    {
        // Effect templates are looked up in Start, which Unity runs before this object's first
        // frame.
        explode = GameObject.Find("dust");
        acideffect = GameObject.Find("acideffect");
    }

    public void init(string _targetTag, float _damage)//设置目标和伤害，自动检测位置
    {
        targetTag = _targetTag;
        damage = _damage;
        // Checks the position immediately and then every 0.2 s for as long as the object lives.
        InvokeRepeating("CheckPos", 0, 0.2f);
    }

    void CheckPos()
    {
        // Converts to screen pixels; leaving the visible rectangle on any side destroys the
        // projectile.
        Vector3 pos = Camera.main.WorldToScreenPoint(transform.position);

        if (pos.x < 0 || pos.x > Screen.width || pos.y < 0 || pos.y > Screen.height)
        {
            Destroy(this.gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        GameObject collisionGameobject = collider.gameObject;
        if (collisionGameobject.tag == targetTag)
        {
            // The player gets damage plus the hit position; enemies get only the damage number.
            float[] hurtSource = new float[3] { damage, transform.position.x, transform.position.y };
            if (targetTag.Equals("Player"))
            {
                collisionGameobject.gameObject.SendMessage("hurt", hurtSource, SendMessageOptions.DontRequireReceiver);
            }
            if (targetTag.Equals("enemy"))
            {
                collisionGameobject.gameObject.SendMessage("hurt", damage, SendMessageOptions.DontRequireReceiver);
            }

            // Acid splash drawn 0.2 above the impact point and removed after 0.4 s.
            GameObject effect = Object.Instantiate(acideffect, transform.position + new Vector3(0, 0.2f, 0), Quaternion.identity);
            Destroy(this.gameObject);
            Destroy(effect, 0.4f);
            TDGameManager.getInstance().playSfx("hitacid");
        }
    }
}

public class stone_chomper : MonoBehaviour
{
    GameObject explode;

    public stone_chomper() { }

    void Start()
    {
        explode = GameObject.Find("acideffect");
    }

    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        GameObject collisionGameobject = collider.gameObject;
        if (collisionGameobject.tag == "Player")
        {
            // Fixed damage of 50 with the impact position; this projectile has no init and no
            // off-screen check.
            float[] hurtSource = new float[3] { 50, transform.position.x, transform.position.y };
            collisionGameobject.gameObject.SendMessage("hurt", hurtSource, SendMessageOptions.DontRequireReceiver);
            GameObject effect = Object.Instantiate(explode, transform.position + new Vector3(0, 0.2f, 0), Quaternion.identity);
            Destroy(this.gameObject);
            Destroy(effect, 0.4f);
            TDGameManager.getInstance().playSfx("hitacid");
        }
    }
}

public class stone_snow : MonoBehaviour
{
    /// <summary>
    /// Index into defineMonsters for the snowman this snowball becomes on landing.
    /// </summary>
    public int nSnowManIndex;
    GameObject dust;
    /// <summary>
    /// FixedUpdate can run several times in one frame before the deferred Destroy takes effect;
    /// this flag keeps the landing from spawning twice.
    /// </summary>
    bool isover;

    public stone_snow() { }

    void Start()
    {
        dust = GameObject.Find("dustori");
    }

    void FixedUpdate()
    {
        // Landing happens when y drops below -2, for example at y = -2.05.
        if (transform.position.y < -2f && !isover)
        {
            GameObject effect = Object.Instantiate(dust, transform.position, Quaternion.identity);
            Destroy(effect, 2f);
            Destroy(this.gameObject);
            isover = true;
            // Clones the scene's snowmansmall template, activates it and gives it the table entry
            // at nSnowManIndex before it starts moving.
            GameObject snow = GameObject.Find("snowmansmall");
            snow = Instantiate(snow, transform.position, Quaternion.identity);
            snow.SetActive(true);
            snow.SendMessage("setInfo", Singleton<DBTableManager>.Instance.defineMonsters[nSnowManIndex]);
            snow.SendMessage("startMove");
        }
    }

    /// <summary>
    /// Any weapon type destroys the snowball in flight; it shows a 0.4 s burst and no snowman is
    /// spawned.
    /// </summary>
    public void hurtByWeapon(int weaponType)
    {
        Destroy(this.gameObject);
        GameObject snowexplode = GameObject.Find("snowExplode");
        GameObject effect = Object.Instantiate(snowexplode, transform.position + new Vector3(0, 0.2f, 0), Quaternion.identity);
        Destroy(this.gameObject);
        Destroy(effect, 0.4f);
    }
}

public class stone_witcher : MonoBehaviour
{
    GameObject explode;
    float damage;
    string targetTag;
    public stone_witcher() { }

    void Start()
    {
        explode = GameObject.Find("witherbulleteff");
    }

    public void init(string _targetTag, float _damage)//设置目标和伤害，自动检测位置
    {
        targetTag = _targetTag;
        damage = _damage;
        InvokeRepeating("CheckPos", 0, 0.2f);
    }

    void CheckPos()
    {
        // Matches the -6 end point of the witch's DOMoveX, so a bullet is removed where its tween
        // ends.
        if (transform.position.x <= -6)
        {
            Destroy(this.gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        GameObject collisionGameobject = collider.gameObject;
        if (collisionGameobject.tag == targetTag)
        {
            float[] hurtSource = new float[3] { damage, transform.position.x, transform.position.y };
            if (targetTag.Equals("Player"))
            {
                collisionGameobject.gameObject.SendMessage("hurt", hurtSource, SendMessageOptions.DontRequireReceiver);
            }
            if (targetTag.Equals("enemy"))
            {
                collisionGameobject.gameObject.SendMessage("hurt", damage, SendMessageOptions.DontRequireReceiver);
            }

            GameObject effect = Object.Instantiate(explode, transform.position + new Vector3(0, 0.2f, 0), Quaternion.identity);
            Destroy(this.gameObject);
            Destroy(effect, 0.4f);
        }
    }
}

public class zombieLv1 : EnemyBase
{
    public zombieLv1() { }

    protected override void initOther(DefineMonster _info)
    {
        base.initOther(_info);
    }
}

public class zombieLv2 : EnemyBase
{
    public zombieLv2() { }
    protected override void initOther(DefineMonster _info)
    {
        base.initOther(_info);
    }

    public override void dieAnimEX()//当怪物被杀死时，执行的动画函数  （zombie2）
    {
        // Death only hides the shadow, if there is one.
        if (shadow != null)
        {
            shadow.SetActive(false);
        }
    }

    void Update()
    {
        // Clamps the zombie so it never goes left of x = -6; at x = -6.3 it is put back to -6.
        if (transform.position.x < -6f)
        {
            transform.position = new Vector3(-6, transform.position.y, transform.position.z);
        }
    }
}
