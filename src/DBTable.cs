/*
 * Loads the game's static balance tables from CSV text assets under Resources/csv into in-memory
 * dictionaries once at startup. Awake keeps a single instance and calls Initialize, which loads
 * each file and passes it to SimpleCSV together with one of the AddDictionary callbacks. Each
 * callback receives one row as a string array, skips blank rows through CheckArray, converts the
 * cells by column position and adds one Define object under the row's key. The public dictionaries
 * hold the result, and because every callback uses Dictionary.Add, a repeated key or a second
 * Initialize call throws ArgumentException.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;



/// <summary>
/// Persistent holder of every parsed table. All dictionaries start empty and are filled only by
/// Initialize.
/// </summary>
public class DBTableManager : Singleton<DBTableManager>
{
    //스테이지
    public Dictionary<int, Dictionary<int, DefineStage>> defineStages = new Dictionary<int, Dictionary<int, DefineStage>>();

    //몬스터
    public Dictionary<int, DefineMonster> defineMonsters = new Dictionary<int, DefineMonster>();

    //병사 종류
    public Dictionary<int, DefineSurppoter> defineSurppoters = new Dictionary<int, DefineSurppoter>();  //공격력 체력
    /// <summary>
    /// Hero display names keyed by the integer id in the first column of heroName.csv.
    /// </summary>
    public Dictionary<int, string> defineHeroNames = new Dictionary<int, string>();

    /// <summary>
    /// Keyed by hero type. Each value holds twelve upgrade levels keyed 0 to 11, built from one
    /// heroupgrade row.
    /// </summary>
    public Dictionary<int, Dictionary<int, DefineSurppoterUpgrade>> defineSurppoterUpgrades = new Dictionary<int, Dictionary<int, DefineSurppoterUpgrade>>();

    //평상시 스킬
    public Dictionary<int, DefineSkill> defineSkills = new Dictionary<int, DefineSkill>();

    #region Skill Descript
    //평상시 스킬 관련 스트링
    public Dictionary<int, DefineSkillDescript> defineSkillDescript = new Dictionary<int, DefineSkillDescript>();
    #endregion

    //구원 스킬
    public Dictionary<int, DefineRescueSkill> defineRescueSkills = new Dictionary<int, DefineRescueSkill>();
    /// <summary>
    /// Rescue skill texts keyed by id. They come from a single file whatever the system language,
    /// unlike the normal skill descriptions.
    /// </summary>
    public Dictionary<int, DefineRescueSkillDescript> defineRescueSkillDescripts = new Dictionary<int, DefineRescueSkillDescript>();

    //레벨별 정보
    public Dictionary<int, DefineLevel> defineLevels = new Dictionary<int, DefineLevel>();

    //아이콘
    public Dictionary<string, DefineStageIcon> defineStageIcons = new Dictionary<string, DefineStageIcon>();

    protected override void Awake()
    {
        // A second copy destroys itself and returns before Initialize, so the tables are never
        // loaded twice and the Add calls never meet duplicate keys.
        if (Singleton<DBTableManager>.instance != null && Singleton<DBTableManager>.instance != this)
        {
            // Destroy removes the whole GameObject, not just this component, so anything else on
            // the duplicate object goes with it.
            Destroy(gameObject);
            return;
        }

        Singleton<DBTableManager>.instance = this;
        // Tables are filled during Awake, so they are ready before any Start method of the scene's
        // objects runs.
        Initialize();
        DontDestroyOnLoad(this);
    }

    public void Initialize()
    {
        //스테이지
		TextAsset ta = null;
		// Stage files are named stage1 to stage57. i runs from 0 to 56 and every use adds 1, so
		// the stage keys are 1 to 57.
		for (int i = 0; i < 57; i++) 
		{
			// The inner dictionary is created before the file is read because
			// AddDictionaryDefineStage indexes defineStages[stage] directly. A stage whose file is
			// absent still gets an empty dictionary rather than a missing key.
			defineStages.Add (i+1, new Dictionary<int, DefineStage> ());
			ta = Resources.Load<TextAsset> ("csv/stage"+(i+1));
			if (ta != null) {
				// The stage number is passed along so the row callback knows which inner
				// dictionary to fill.
				SimpleCSV.LoadStage (ta, i+1, AddDictionaryDefineStage);
			}
		}
        //몬스터
        ta = Resources.Load<TextAsset>("csv/monster");
        // No table refers to another while loading. Stage rows keep monster types as raw strings
        // and are not checked against defineMonsters.
        SimpleCSV.Load(ta, AddDictionaryDefineMonster);

        //hero upgrade
        ta = Resources.Load<TextAsset>("csv/heroupgrade");
        SimpleCSV.Load(ta, AddDictionaryDefineHeroUpgrade);

        //hero
        ta = Resources.Load<TextAsset>("csv/hero");
        SimpleCSV.Load(ta, AddDictionaryDefineSurppoter);

        ta = Resources.Load<TextAsset>("csv/heroName");
        SimpleCSV.Load(ta, AddDictionaryDefineHeroName);

        //skill
        ta = Resources.Load<TextAsset>("csv/skill");
        SimpleCSV.Load(ta, AddDictionaryDefineSkill);

		#region Skill Descript
		// Only the skill descriptions are localized. English, Japanese, Korean and Spanish each
		// load their own file, and any other system language falls back to the English file.
		switch (Application.systemLanguage)
        {
            case SystemLanguage.English:
                ta = Resources.Load<TextAsset>("csv/skillDescript_English");
                SimpleCSV.Load(ta, AddDictionaryDefineSkillDescript);
                break;
            case SystemLanguage.Japanese:
                ta = Resources.Load<TextAsset>("csv/skillDescript_Japanese");
                SimpleCSV.Load(ta, AddDictionaryDefineSkillDescript);
                break;
            case SystemLanguage.Korean:
                ta = Resources.Load<TextAsset>("csv/skillDescript_Korean");
                SimpleCSV.Load(ta, AddDictionaryDefineSkillDescript);
                break;
            case SystemLanguage.Spanish:
                ta = Resources.Load<TextAsset>("csv/skillDescript_Spanish");
                SimpleCSV.Load(ta, AddDictionaryDefineSkillDescript);
                break;
            default:
                ta = Resources.Load<TextAsset>("csv/skillDescript_English");
                SimpleCSV.Load(ta, AddDictionaryDefineSkillDescript);
                break;
        }
		#endregion

        //stageIcon
        ta = Resources.Load<TextAsset>("csv/stageIcon");
        SimpleCSV.Load(ta, AddDictionaryDefineStageIcon);

        ta = Resources.Load<TextAsset>("csv/level");
        SimpleCSV.Load(ta, AddDictionaryDefineLevel);

        //rescueSkill
        ta = Resources.Load<TextAsset>("csv/rescueSkill");
        SimpleCSV.Load(ta, AddDictionaryDefineRescueSkill);

        ta = Resources.Load<TextAsset>("csv/rescueSkillDescript");
        SimpleCSV.Load(ta, AddDictionaryDefineRescueSkillDescript);
    }

    /// <summary>
    /// Reads one hero row: column 0 is the hero type key, then prefab name, attack, hp, speed and
    /// delay. Integers parse with the current culture via Convert.ToInt32. Floats use
    /// InvariantCulture, so 0.5 parses the same on devices whose locale uses a comma as the decimal
    /// separator.
    /// </summary>
    void AddDictionaryDefineSurppoter(string[] str)
    {

        // Blank rows are skipped. A row with any non-blank cell goes on and must have every
        // column: a short row throws IndexOutOfRangeException, and an empty cell throws
        // FormatException.
        if (CheckArray(str))
            return;



        int nHeroType = System.Convert.ToInt32(str[0]);
        string strPrefab = System.Convert.ToString(str[1]);
        int attack = System.Convert.ToInt32(str[2]);
        int hp = System.Convert.ToInt32(str[3]);
        float speed = System.Convert.ToSingle(str[4], CultureInfo.InvariantCulture);
        float delay = System.Convert.ToSingle(str[5], CultureInfo.InvariantCulture);

        defineSurppoters.Add(nHeroType, new DefineSurppoter()
        {
            strPrefab = strPrefab,
            attack = attack,
            hp = hp,
            speed = speed,
            delay = delay,
        });
    }

    /// <summary>
    /// A heroupgrade row holds the hero type in column 0, followed by twelve blocks of six columns,
    /// one per upgrade level, so a full row has 73 cells.
    /// </summary>
    void AddDictionaryDefineHeroUpgrade(string[] str)
    {

        if (CheckArray(str))
            return;

        int nHeroType = System.Convert.ToInt32(str[0]);

        Dictionary<int, DefineSurppoterUpgrade> tempDefine = new Dictionary<int, DefineSurppoterUpgrade>();

        for (int i = 0; i < 12; i++)
        {
            DefineSurppoterUpgrade prop = new DefineSurppoterUpgrade();
            // Level i starts at column i*6+1. For i = 2 the six fields come from columns 13 to 18,
            // and the last level, i = 11, uses columns 67 to 72.
            prop.nLevelupPrice = System.Convert.ToInt32(str[i * 6 + 1]);
            prop.nRegenCoolTime = System.Convert.ToInt32(str[i * 6 + 2]);
            prop.nRegenPrice = System.Convert.ToInt32(str[i * 6 + 3]);
            prop.nAttack = System.Convert.ToInt32(str[i * 6 + 4]);
            prop.nHP = System.Convert.ToInt32(str[i * 6 + 5]);
            prop.fMove = System.Convert.ToSingle(str[i * 6 + 6], CultureInfo.InvariantCulture);
            // Keys run from 0 to 11, so level numbering in this table is zero-based.
            tempDefine.Add(i, prop); 
        }

        defineSurppoterUpgrades.Add(nHeroType, tempDefine);

    }

    void AddDictionaryDefineHeroName(string[] str)
    {

        if (CheckArray(str))
            return;



        int id = System.Convert.ToInt32(str[0]);
        string name = System.Convert.ToString(str[1]);

        defineHeroNames.Add(id, name);
    }

    /// <summary>
    /// Rescue skill rows are keyed by level in column 0. Columns 1 to 8 are four price/value pairs:
    /// arrow bonus, HP bonus, armor and guide. Only the arrow bonus value is an integer; the other
    /// three values are floats.
    /// </summary>
    void AddDictionaryDefineRescueSkill(string[] str)
    {

        if (CheckArray(str))
            return;



        int level = System.Convert.ToInt32(str[0]);
        int arrowBonusPrice = System.Convert.ToInt32(str[1]);
        int arrowBonusValue = System.Convert.ToInt32(str[2]);
        int hpBonusPrice = System.Convert.ToInt32(str[3]);
        float hpBonusValue = System.Convert.ToSingle(str[4], CultureInfo.InvariantCulture);
        int armorPrice = System.Convert.ToInt32(str[5]);
        float armorValue = System.Convert.ToSingle(str[6], CultureInfo.InvariantCulture);
        int guidePrice = System.Convert.ToInt32(str[7]);
        float guideValue = System.Convert.ToSingle(str[8], CultureInfo.InvariantCulture);

        defineRescueSkills.Add(level, new DefineRescueSkill()
        {
            nArrowBonusPrice = arrowBonusPrice,
            nArrowBonusValue = arrowBonusValue,
            nHPBonusPrice = hpBonusPrice,
            fHPBonusValue = hpBonusValue,
            nArmorPrice = armorPrice,
            fArmorValue = armorValue,
            nGuidePrice = guidePrice,
            fGuideValue = guideValue,
        });
    }

    void AddDictionaryDefineRescueSkillDescript(string[] str)
    {
        if (CheckArray(str))
            return;

        // A rescue description row needs two cells: id key and text.
        int id = System.Convert.ToInt32(str[0]);
        string skillDescript = System.Convert.ToString(str[1]);


        defineRescueSkillDescripts.Add(id, new DefineRescueSkillDescript()
        {
            strDescript = skillDescript,
        });
    }

    /// <summary>
    /// Level rows use columns 0, 1, 2 and 4. Column 3 is not read, so the emblem name must sit in
    /// the fifth cell.
    /// </summary>
    void AddDictionaryDefineLevel(string[] str)
    {

        if (CheckArray(str))
            return;

        int level = System.Convert.ToInt32(str[0]);
        int maxExp = System.Convert.ToInt32(str[1]);
        int hp = System.Convert.ToInt32(str[2]);

        string strEmblem = System.Convert.ToString(str[4]);

        defineLevels.Add(level, new DefineLevel()
        {
            nMaxExp = maxExp,
            nHP = hp,
            strEmblem = strEmblem
        });
    }

    /// <summary>
    /// Skill rows are keyed by level in column 0 and need 28 cells. Columns 1 to 18 are nine
    /// price/value pairs. Columns 19 to 27 are three magic groups of price, damage and a third
    /// integer: time for ice, radius for fire and lightning.
    /// </summary>
    void AddDictionaryDefineSkill(string[] str)
    {

        if (CheckArray(str))
            return;

        int level = System.Convert.ToInt32(str[0]);

        int rescuePrice = System.Convert.ToInt32(str[1]);
        int rescueValue = System.Convert.ToInt32(str[2]);

        int attackPrice = System.Convert.ToInt32(str[3]);
        int attackValue = System.Convert.ToInt32(str[4]);

        int speedPrice = System.Convert.ToInt32(str[5]);
        float speedValue = System.Convert.ToSingle(str[6], CultureInfo.InvariantCulture);

        int iceArrowPrice = System.Convert.ToInt32(str[7]);
        float iceArrowValue = System.Convert.ToSingle(str[8], CultureInfo.InvariantCulture);

        int lightingArrowPrice = System.Convert.ToInt32(str[9]);
        float lightingArrowValue = System.Convert.ToSingle(str[10], CultureInfo.InvariantCulture);

        int fireArrowPrice = System.Convert.ToInt32(str[11]);
        float fireArrowValue = System.Convert.ToSingle(str[12], CultureInfo.InvariantCulture);

        int cooltimePrice = System.Convert.ToInt32(str[13]);
        float cooltimeValue = System.Convert.ToSingle(str[14], CultureInfo.InvariantCulture);

        int expBonusPrice = System.Convert.ToInt32(str[15]);
        float expBonusValue = System.Convert.ToSingle(str[16], CultureInfo.InvariantCulture);

        int getCoinPrice = System.Convert.ToInt32(str[17]);
        float getCoinValue = System.Convert.ToSingle(str[18], CultureInfo.InvariantCulture);

        int iceMagicPrice = System.Convert.ToInt32(str[19]);
        int iceMagicDamage = System.Convert.ToInt32(str[20]);
        int iceMagicTime = System.Convert.ToInt32(str[21]);

        int fireMagicPrice = System.Convert.ToInt32(str[22]);
        int fireMagicDamage = System.Convert.ToInt32(str[23]);
        int fireMagicRadius = System.Convert.ToInt32(str[24]);

        int lightingMagicPrice = System.Convert.ToInt32(str[25]);
        int lightingMagicDamage = System.Convert.ToInt32(str[26]);
        int lightingMagicRadius = System.Convert.ToInt32(str[27]);


        // Columns 7 and 8 fill the ice arrow fields, 9 and 10 the lightning arrow fields, and 11
        // and 12 the fire arrow fields.
        defineSkills.Add(level, new DefineSkill()
        {
            nRescueForcePrice = rescuePrice,
            nRescueForceValue = rescueValue,
            nAttackPowerPrice = attackPrice,
            nAttackPowerValue = attackValue,
            nAttackSpeedPrice = speedPrice,
            fAttackSpeedValue = speedValue,
            nIceArrowPrice = iceArrowPrice,
            fIceArrowValue = iceArrowValue,
            nLightingArrowPrice = lightingArrowPrice,
            fLightingArrowValue = lightingArrowValue,
            nFireArrowPrice = fireArrowPrice,
            fFireArrowValue = fireArrowValue,
            nSkillCoolTimePrice = cooltimePrice,
            fSkillCoolTimeValue = cooltimeValue,
            nExpBonusPrice = expBonusPrice,
            fExpBonusValue = expBonusValue,
            nGoldBonusPrice = getCoinPrice,
            fGoldBonusValue = getCoinValue,


            nIceMagicPrice = iceMagicPrice,
            nIceMagicDamage = iceMagicDamage,
            nIceMagicTime = iceMagicTime,
            
            nFireMagicPrice = fireMagicPrice,
            nFireMagicDamage = fireMagicDamage,
            nFireMagicRadius = fireMagicRadius,

            nLightingMagicPrice = lightingMagicPrice,
            nLightingMagicDamage = lightingMagicDamage,
            nLightingMagicRadius = lightingMagicRadius
        });
    }

    void AddDictionaryDefineSkillDescript(string[] str)
    {

        if (CheckArray(str))
            return;

        // A description row needs four cells: id key, name, tip, stat.
        int id = System.Convert.ToInt32(str[0]);
        string skillName = System.Convert.ToString(str[1]);
        string skillTip = System.Convert.ToString(str[2]);
        string skillStat = System.Convert.ToString(str[3]);


        // Ids must be unique within whichever language file was chosen, or Add throws.
        defineSkillDescript.Add(id, new DefineSkillDescript()
        {
            strSkillName = skillName,
            strSkillTip = skillTip,
            strSkillStat = skillStat
        });
    }

    /// <summary>
    /// Monster rows: column 0 is the id key, 1 the prefab, 2 attack, 3 hp, 4 speed as a float, and
    /// 5 to 8 the score, coin, rage and exp rewards.
    /// </summary>
    void AddDictionaryDefineMonster(string[] str)
    {

        if (CheckArray(str))
            return;



        int id = System.Convert.ToInt32(str[0]);
        string strPrefab = System.Convert.ToString(str[1]);
        int attack = System.Convert.ToInt32(str[2]);
        int hp = System.Convert.ToInt32(str[3]);
        float speed = System.Convert.ToSingle(str[4], CultureInfo.InvariantCulture);
        int rewardScore = System.Convert.ToInt32(str[5]);
        int rewardCoin = System.Convert.ToInt32(str[6]);
        int rewardRage = System.Convert.ToInt32(str[7]);
        int rewardExp = System.Convert.ToInt32(str[8]);

        defineMonsters.Add(id, new DefineMonster()
        {
            strPrefab = strPrefab,
            attack = attack,
            hp = hp,
            speed = speed,
            rewardScore = rewardScore,
            rewardCoin = rewardCoin,
            rewardRage = rewardRage,
            rewardExp = rewardExp,
        });
    }
    /// <summary>
    /// Called by SimpleCSV.LoadStage with the stage number. Each row adds a DefineStage, keyed by
    /// the id in column 0, inside that stage's inner dictionary.
    /// </summary>
    void AddDictionaryDefineStage(int stage, string[] str)
    {

        if (CheckArray(str))
            return;
        Debug.Log("stage="+stage+" "+str.ToString());
        int id = System.Convert.ToInt32(str[0]);

        // Columns 1 to 20 form four groups of five: monster type string, wave, subwave, min and
        // max. Group k starts at column 5k-4, so group 3 reads columns 11 to 15.
        string monstertype1 = System.Convert.ToString(str[1]);
        int wave1 = System.Convert.ToInt32(str[2]);
        int subwave1 = System.Convert.ToInt32(str[3]);
        int min1 = System.Convert.ToInt32(str[4]);
        int max1 = System.Convert.ToInt32(str[5]);

        string monstertype2 = System.Convert.ToString(str[6]);
        int wave2 = System.Convert.ToInt32(str[7]);
        int subwave2 = System.Convert.ToInt32(str[8]);
        int min2 = System.Convert.ToInt32(str[9]);
        int max2 = System.Convert.ToInt32(str[10]);

        string monstertype3 = System.Convert.ToString(str[11]);
        int wave3 = System.Convert.ToInt32(str[12]);
        int subwave3 = System.Convert.ToInt32(str[13]);
        int min3 = System.Convert.ToInt32(str[14]);
        int max3 = System.Convert.ToInt32(str[15]);

        string monstertype4 = System.Convert.ToString(str[16]);
        int wave4 = System.Convert.ToInt32(str[17]);
        int subwave4 = System.Convert.ToInt32(str[18]);
        int min4 = System.Convert.ToInt32(str[19]);
        int max4 = System.Convert.ToInt32(str[20]);


        // The column read as wave is stored in nMobSpawnDelay. The indexer relies on Initialize
        // having already created defineStages[stage]; a stage number outside 1 to 57 would throw
        // KeyNotFoundException.
        defineStages[stage].Add(id, new DefineStage()
        {
            strMobTypes1 = monstertype1,
            nMobSpawnDelay1 = wave1,
            nSubWave1 = subwave1,
            nMobSpawnMin1 = min1,
            nMobSpawnMax1 = max1,

            strMobTypes2 = monstertype2,
            nMobSpawnDelay2 = wave2,
            nSubWave2 = subwave2,
            nMobSpawnMin2 = min2,
            nMobSpawnMax2 = max2,

            strMobTypes3 = monstertype3,
            nMobSpawnDelay3 = wave3,
            nSubWave3 = subwave3,
            nMobSpawnMin3 = min3,
            nMobSpawnMax3 = max3,

            strMobTypes4 = monstertype4,
            nMobSpawnDelay4 = wave4,
            nSubWave4 = subwave4,
            nMobSpawnMin4 = min4,
            nMobSpawnMax4 = max4,
        });
    }
    /// <summary>
    /// Stage icons are keyed by the first cell as a string, not parsed to an int, and map to the
    /// scene name in column 1.
    /// </summary>
    void AddDictionaryDefineStageIcon(string[] str)
    {

        if (CheckArray(str))
            return;



        string iconID = System.Convert.ToString(str[0]);
        string sceneName = System.Convert.ToString(str[1]);

        defineStageIcons.Add(iconID, new DefineStageIcon()
        {
            sceneName = sceneName,
        });
    }
	/// <summary>
	/// Returns true when the row is blank, meaning every cell is empty or begins with a carriage
	/// return, which a CRLF line ending can leave in the last cell. It returns false at the first
	/// cell with other content. So {"", "\r"} gives true, {"", "7"} gives false, and an empty array
	/// gives true.
	/// </summary>
	private bool CheckArray (string[] str)
	{
		for (int i = 0; i < str.Length; ++i) {

			if (str [i].Length == 0) 
			{
				continue;
			}

			// Only the first character is checked, so a cell starting with '\r' counts as blank
			// even if more text follows.
			if (str [i].ToCharArray () [0] == '\r') 
			{
				continue;
			}

			// Reached only for a non-empty cell that does not start with '\r', so this test always
			// succeeds here and ends the scan.
			if (! string.IsNullOrEmpty (str [i]))
				return false;
		}
		return true;
	}
}

#region 도감
/// <summary>
/// One spawn row of a stage. The four numbered groups match column groups 1 to 4 of the stage CSV
/// in order.
/// </summary>
[System.Serializable]
public class DefineStage
{
    public string strMobTypes1;
    public int nMobSpawnDelay1;
    public int nSubWave1;
    public int nMobSpawnMin1;
    public int nMobSpawnMax1;

    public string strMobTypes2;
    public int nMobSpawnDelay2;
    public int nSubWave2;
    public int nMobSpawnMin2;
    public int nMobSpawnMax2;


    public string strMobTypes3;
    public int nMobSpawnDelay3;
    public int nSubWave3;
    public int nMobSpawnMin3;
    public int nMobSpawnMax3;


    public string strMobTypes4;
    public int nMobSpawnDelay4;
    public int nSubWave4;
    public int nMobSpawnMin4;
    public int nMobSpawnMax4;
}

[System.Serializable]
public class DefineMonster
{
    public string strPrefab;
    public int attack;
    public int hp;
    public float speed;
    public int rewardScore;
    public int rewardCoin;
    public int rewardRage;
    public int rewardExp;
}

[System.Serializable]
public class DefineSurppoter
{
    public string strPrefab;
    public int attack;
    public int hp;
    public float speed;
    public float delay;
}

public class DefineHeroName
{
    public string name;
}


/// <summary>
/// One upgrade level of a hero, filled from a six-column block of a heroupgrade row in the order
/// the fields are declared.
/// </summary>
[System.Serializable]
public class DefineSurppoterUpgrade
{
    public int nLevelupPrice;
    public int nRegenCoolTime;
    public int nRegenPrice;
    public int nAttack;
    public int nHP;
    public float fMove;
}

[System.Serializable]
public class DefineSurppoterUpgradeRune
{
    public string strPrefab;
    public int[] nRunes;

}

[System.Serializable]
public class DefineSkillUpgrade
{
    public string name;
    public string ability;
    public int[] nStats; //마지막 레벨은 현재 업그레이드 가격
}

[System.Serializable]
public class DefineSkillUpgradeGold
{
    public string name;
    public string description;
    public int[] nGolds; //마지막 레벨은 현재 업그레이드 가격
}

/// <summary>
/// One level of the normal skill table. Each ability has a price and a value, except the three
/// magic abilities, which carry a price plus two integers.
/// </summary>
[System.Serializable]
public class DefineSkill
{

    public int nRescueForcePrice;
    public int nRescueForceValue;
    public int nAttackPowerPrice;
    public int nAttackPowerValue;
    public int nAttackSpeedPrice;
    public float fAttackSpeedValue;
    public int nIceArrowPrice;
    public float fIceArrowValue;
    public int nLightingArrowPrice;
    public float fLightingArrowValue;
    public int nFireArrowPrice;
    public float fFireArrowValue;
    public int nSkillCoolTimePrice;
    public float fSkillCoolTimeValue;
    public int nExpBonusPrice;
    public float fExpBonusValue;
    public int nGoldBonusPrice;
    public float fGoldBonusValue;



    public int nIceMagicPrice;
    public int nIceMagicDamage;
    public int nIceMagicTime;

    public int nFireMagicPrice;
    public int nFireMagicDamage;
    public int nFireMagicRadius;

    public int nLightingMagicPrice;
    public int nLightingMagicDamage;
    public int nLightingMagicRadius;
}

public class DefineSkillDescript
{
    public string strSkillName;
    public string strSkillTip;
    public string strSkillStat;
}

public class DefineRescueSkill
{
    public int nArrowBonusPrice;
    public int nArrowBonusValue;
    public int nHPBonusPrice;
    public float fHPBonusValue;
    public int nArmorPrice;
    public float fArmorValue;
    public int nGuidePrice;
    public float fGuideValue;
}
public class DefineRescueSkillDescript
{
    public string strDescript;
}

/// <summary>
/// One row of the level table: the experience cap, the HP and the emblem name, keyed by level in
/// defineLevels.
/// </summary>
[System.Serializable]
public class DefineLevel
{
    public int nMaxExp;
    public int nHP;
    public string strEmblem;
}


/// <summary>
/// Maps a string icon id, the dictionary key, to the scene name it opens.
/// </summary>
[System.Serializable]
public class DefineStageIcon
{
    public string sceneName;
}
#endregion
