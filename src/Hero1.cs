/*
 * Sets up a ranged supporter with stats from its saved upgrade level. When HeroAni forwards the
 * animation event, attackEX fires a Hero1bullet clone at the target's center by tween. startMove
 * sets the tag and draw order and starts detection. dieAnimEX fades the sprite after a one-second
 * wait.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class Hero1 : SurppoterBase
{
    GameObject wbullet;

    protected override void initOther(DefineSurppoter _info)
    {
        base.initOther(_info);
        if (_info != null)
        {
            // A missing key gives row 0; column 0 of each row belongs to this hero.
            int level = PlayerPrefs.GetInt("Hero1_Level", 0);
            DefineSurppoterUpgrade scheme=Singleton<DBTableManager>.Instance.defineSurppoterUpgrades[level][0];

            damage = scheme.nAttack;
            hp = scheme.nHP;
            speed = scheme.fMove;

            fDetectDelay = 0.02f;
            detectDis = 10;
            // A scene object used as the template for every shot.
            wbullet = GameObject.Find("hero1bullet");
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
        if (target != null)
        {
            GameObject bullet = Instantiate(wbullet, transform.position + new Vector3(0, 0.5f, 0), Quaternion.identity);

            Vector3 forwad = (target.GetComponent<EnemyBase>().center.position - bullet.transform.position).normalized;
            // The hero faces left when the enemy lies to the left of the bullet's spawn point.
            if (forwad.x < 0)
            {
                spriteRenderer.flipX = true;
            }
            else
            {
                spriteRenderer.flipX = false;
            }
            bullet.GetComponent<Hero1bullet>().init("enemy", damage);
            // DOMove takes an absolute position: the bullet flies twelve units on from its spawn point.
            bullet.transform.DOMove(bullet.transform.position + forwad * 12, 1);

        }
    }
    public override void moveUpdate()
    {
    }
    public override void startMove()
    {
        tag = "Player";

        // Heroes lower on screen draw on top: y = 2.35 gives 1000 - 235 = 765.
        myorder = 1000 - (int)(transform.position.y * 100);
        spriteRenderer.sortingOrder = myorder;
        StartCoroutine("detect");
        StartCoroutine("playStartSFX");
    }





}
