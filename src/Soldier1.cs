/*
 * Adds nothing to SurppoterBase; all setup runs through the base initOther.
 */
using UnityEngine;
using DG.Tweening;

public class Soldier1 : SurppoterBase
{
    protected override void initOther(DefineSurppoter _info)
    {
        base.initOther(_info);
    }
}
