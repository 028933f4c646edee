/*
 * Loads attack, HP and move speed from column 7 of the upgrade table, at the row saved under
 * Hero8_Level, or row 0 if unset.
 */
using DG.Tweening;
using UnityEngine;

public class Hero8 : SurppoterBase
{
    protected override void initOther(DefineSurppoter _info)
    {
        base.initOther(_info);
        if (_info != null)
        {
            int level= PlayerPrefs.GetInt("Hero8_Level", 0);
            DefineSurppoterUpgrade scheme = Singleton<DBTableManager>.Instance.defineSurppoterUpgrades[level][7];

            damage = scheme.nAttack;
            hp = scheme.nHP;
            speed = scheme.fMove;
        }
    }
}
