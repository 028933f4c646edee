/*
 * Loads attack, HP and move speed from column 6 of the upgrade table, at the row saved under
 * Hero7_Level, or row 0 if unset.
 */
using UnityEngine;

public class Hero7 : SurppoterBase
{
    protected override void initOther(DefineSurppoter _info)
    {
        base.initOther(_info);
        if (_info != null)
        {
            int level = PlayerPrefs.GetInt("Hero7_Level", 0);
            DefineSurppoterUpgrade scheme = Singleton<DBTableManager>.Instance.defineSurppoterUpgrades[level][6];

            damage = scheme.nAttack;
            hp = scheme.nHP;
            speed = scheme.fMove;
        }
    }

}
