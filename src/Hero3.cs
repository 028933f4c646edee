/*
 * Sets up a supporter whose attack hits at once with no travelling bullet. When HeroAni forwards
 * the animation event, attackEX runs the base attack and then shows a brief effect on the target's
 * center. Stats come from column 2 of the upgrade table at the saved level. startMove sets the
 * tag, draw order and detection, and dieAnimEX fades the sprite after one second.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class Hero3 : SurppoterBase
{
    GameObject wbulleteffect;

    protected override void initOther(DefineSurppoter _info)
    {
        base.initOther(_info);
        if(_info!=null)
        {
            int level = PlayerPrefs.GetInt("Hero3_Level", 0);
            DefineSurppoterUpgrade scheme=Singleton<DBTableManager>.Instance.defineSurppoterUpgrades[level][2];

            damage = scheme.nAttack;
            hp = scheme.nHP;
            speed = scheme.fMove;

            detectDis = 10;
            wbulleteffect = GameObject.Find("hero3bulleteffect");
        }
    }

    public override void dieAnimEX()
    {
        StartCoroutine("dead");
    }

    IEnumerator dead()
    {
        yield return new WaitForSeconds(1f);
        GetComponent<SpriteRenderer>().DOFade(0, 1f);
    }

    public void attackEX()
    {

        // The base attack runs even with no target; only the effect and the facing need one.
        attack();
        if (target != null)
        {
            GameObject bullet = Instantiate(wbulleteffect, target.GetComponent<EnemyBase>().center.position, Quaternion.identity);
            // Facing uses the target's pivot, while the effect sits on the enemy's center point.
            Vector3 forwad =(target.transform.position - transform.position).normalized;

            if (forwad.x < 0)
            {

                spriteRenderer.flipX = true;
            }
            else
            {
                spriteRenderer.flipX = false;
            }
            DestroyObject(bullet, 0.1f);
        }
    }

    public override void moveUpdate()
    {
        if (target != null)
        {
        }
    }
    public override void startMove()
    {
        tag = "Player";

        myorder = 1000 - (int)(transform.position.y * 100);
        spriteRenderer.sortingOrder = myorder;
        StartCoroutine("detect");
        StartCoroutine("playStartSFX");
    }
}
