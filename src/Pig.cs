/*
 * Enemy that cannot attack, slows past x = -6 and is removed past -10. On death it flips over,
 * fades and may drop a copy of "potionori".
 */
using UnityEngine;
using DG.Tweening;
using Run;
public class Pig : EnemyBase
{
    private GameObject potion;



    protected override void initOther(DefineMonster _info)
    {

        base.initOther(_info);
         canAttack = false;
        potion = GameObject.Find("potionori");
        
    }
    protected override void otherUpdate()
    {
        base.otherUpdate();
        if (transform.position.x < -6)
        {
            speed = 0.05f;
        }
        // Leaving past -10 removes the pig and asks "wallhitarea" to check for a win.
        if (transform.position.x < -10)
        {
            GameObject.Destroy(gameObject);
            GameObject.Find("wallhitarea").SendMessage("checkwin");
        }
    }
    public override void dieAnimEX()
    {
        shadow.SetActive(false);
        Sequence s = DOTween.Sequence();
        // Tweening to the current y for 0.5 s acts as a pause before the flip.
        s.Append(transform.DOMoveY(transform.position.y, 0.5f).SetEase(Ease.OutCubic));
        s.Append(transform.DORotate(new Vector3(0, 0, 180), 0.2f, RotateMode.Fast).OnComplete(deadex));
        // localScale.y is read when the sequence is built, so the pig stretches to 1.3 times that
        // height and then returns to it.
        s.Append(transform.DOScaleY(transform.localScale.y * 1.3f, 0.2f));
        s.Append(transform.DOScaleY(transform.localScale.y * 1f, 0.2f));
        s.Play();

    }
    private void deadex()
    {
        sp.DOFade(0, 1f);
      
        // A potion drops only when upstates[0,1] is 1, and the collider is then disabled.
        if (GameData.getInstance().upstates[0,1]==1)
        {
            GameObject p = GameObject.Instantiate(potion, gameObject.transform.position, Quaternion.identity);
            p.name = "potion";
            GetComponent<BoxCollider2D>().enabled = false;
        }



    }

   
}
