/*
 * Loads stats from column 5 of the upgrade table at the saved Hero6_Level, and plays run and idle
 * animation and sound only while the object is tagged Player.
 */
using UnityEngine;

public class Hero6 : SurppoterBase
{
    public AudioSource move;

    protected override void initOther(DefineSurppoter _info)
    {
        base.initOther(_info);
        if (_info != null)
        {
            int level = PlayerPrefs.GetInt("Hero6_Level", 0);
            DefineSurppoterUpgrade scheme = Singleton<DBTableManager>.Instance.defineSurppoterUpgrades[level][5];

            damage = scheme.nAttack;
            hp = scheme.nHP;
            speed = scheme.fMove;
        }
    }
    protected override void PlayRunAniAndSound()
    {
        // Until the object carries the Player tag, run calls do nothing, and idle calls below do
        // the same.
        if (gameObject.tag == "Player")
        {
            base.PlayRunAniAndSound();
        }
    }

    protected override void PlayIdleAniAndSound()
    {
        if (gameObject.tag == "Player")
        {
            base.PlayIdleAniAndSound();
        }
    }
}
