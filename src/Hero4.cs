/*
 * Loads attack, HP and move speed from column 3 of the upgrade table, at the row saved under
 * Hero4_Level, or row 0 if unset.
 */
using DG.Tweening;
using UnityEngine;

public class Hero4 : SurppoterBase
{
    protected override void initOther(DefineSurppoter _info)
    {
        base.initOther(_info);
        if (_info != null)
        {
            int level = PlayerPrefs.GetInt("Hero4_Level", 0);
            DefineSurppoterUpgrade scheme =Singleton<DBTableManager>.Instance.defineSurppoterUpgrades[level][3];

            damage = scheme.nAttack;
            hp = scheme.nHP;
            speed = scheme.fMove;
        }
    }
}
