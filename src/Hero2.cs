/*
 * Loads attack, HP and move speed from column 1 of the upgrade table, at the row saved under
 * Hero2_Level, or row 0 when unset.
 */
using UnityEngine;

public class Hero2 : SurppoterBase
{
    protected override void initOther(DefineSurppoter _info)
    {
        base.initOther(_info);
        if (_info != null)
        {
            int level = PlayerPrefs.GetInt("Hero2_Level", 0);
            DefineSurppoterUpgrade scheme = Singleton<DBTableManager>.Instance.defineSurppoterUpgrades[level][1];

            damage = scheme.nAttack;
            hp = scheme.nHP;
            speed = scheme.fMove;
        }
    }
}
