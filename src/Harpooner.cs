/*
 * Enemy with a 0.5 detection distance and the "hitsword2" attack sound.
 */
using UnityEngine;
using DG.Tweening;
using Run;

public class Harpooner : EnemyBase
{
    protected override void initOther(DefineMonster _info)
    {

        base.initOther(_info);
        detectDis = 0.5f;
        attackSFX = "hitsword2";

        
    }

   
}
