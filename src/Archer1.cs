/*
 * Supporter unit that attacks by copying a scene object named "bomb", aiming the copy's Bomber at
 * "enemy" with this unit's damage, and launching it with physics. On death it drops, flips and
 * stretches, then fades out. attack depends on initOther having run first, because initOther finds
 * the template object.
 */
using UnityEngine;
using DG.Tweening;

public class Archer1 : SurppoterBase
{
    GameObject stone;

    protected override void initOther(DefineSurppoter _info)
    {
        // Runs before the overrides below so these values replace anything the base assigns.
        base.initOther(_info);
        detectDis = 5.0f;
        attackSFX = string.Empty;

        stone = GameObject.Find("bomb");
    }

    public override void attack()
    {
        var _stone = Instantiate(stone, transform.position, Quaternion.identity);
        _stone.GetComponent<Bomber>().init("enemy", damage);
        _stone.transform.Translate(0f, 0.3f, 0f);
        // Turns physics on for the copy so the force below can move it.
        _stone.GetComponent<Rigidbody2D>().isKinematic = false;
        // The force points up and right and is applied at world point (-0.1, 0, 0) rather than the
        // centre of mass, so it can also spin the stone.
        _stone.GetComponent<Rigidbody2D>().AddForceAtPosition(new Vector3(200f, 200f, 0f), Vector3.left / 10f);
    }

    public override void dieAnimEX()
    {
        Sequence sequence = DOTween.Sequence();
        transform.DOMoveY(transform.position.y - 1f, 0.5f).SetEase(Ease.InBounce);
        // The rotation ends after 0.2 s and starts the fade while the 0.5 s drop is still running.
        transform.DORotate(new Vector3(0f, 0f, 180f), 0.2f).OnComplete(deadex);
        sequence.Append(transform.DOScaleY(transform.localScale.y * 1.3f, 0.2f));
        sequence.Append(transform.DOScaleY(transform.localScale.y * 1f, 0.2f));
        sequence.Play();
    }

    void deadex()
    {
        GetComponent<SpriteRenderer>().DOFade(0f, 1.0f);
    }
}
