/*
 * Sets up a supporter that lobs physics bombs. Its attack override clones the hero5bomb object,
 * passes the enemy tag and damage through Bomber.init, and then lets Rigidbody2D throw it. Stats
 * come from column 4 of the upgrade table and attackSFX is blanked. startMove and dieAnimEX match
 * the other ranged heroes.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class Hero5 : SurppoterBase
{
    GameObject stone;

    protected override void initOther(DefineSurppoter _info)
    {
        base.initOther(_info);
        if (_info != null)
        {
            int level = PlayerPrefs.GetInt("Hero5_Level", 0);
            DefineSurppoterUpgrade scheme = Singleton<DBTableManager>.Instance.defineSurppoterUpgrades[level][4];

            damage = scheme.nAttack;
            hp = scheme.nHP;
            speed = scheme.fMove;

            detectDis = 10;
            attackSFX = string.Empty;

            stone = GameObject.Find("hero5bomb");
        }
    }

    public override void attack()
    {
        if (target != null)
        {
            GameObject bullet = Instantiate(stone, transform.position + new Vector3(0.5f, 1.1f, 0), Quaternion.identity);
            bullet.GetComponent<Bomber>().init("enemy", damage);
            // With identity rotation, the bomb ends up 1.4 units above the hero and 0.5 to its
            // right.
            bullet.transform.Translate(0, 0.3f, 0);
            bullet.GetComponent<Rigidbody2D>().isKinematic = false;
            // Integer Random.Range excludes its max, so the sideways force is 100 to 299 against
            // 200 upward. Applying it at a world point off the bomb's center of mass also makes it
            // spin.
            bullet.GetComponent<Rigidbody2D>().AddForceAtPosition(new Vector3(Random.Range(100, 300), 200, 0), Vector3.left/10);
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
