/*
 * Spawns enemies for the current level in four independent lanes, and places supporter units on
 * request. generate fills four parallel pairs of type-string and EnemyGenInfo arrays, either from
 * fixed level -1 rows or from the stage table, and then starts one coroutine per lane. Each
 * coroutine walks its own row index and sub-wave counter, waiting between sub-waves and calling
 * createZombie for each spawn. IsAllLevelRoundComplite reports when every lane's row index has
 * reached its row count. Only lane 1 sets GameData.isEnd.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelGenerator : MonoBehaviour {

  /// <summary>
  /// Spawn settings for one row of one lane: time_gap is the base wait in seconds between
  /// sub-waves, round_number is how many sub-waves the row runs before the lane moves on, and
  /// nSpawnCountMin/nSpawnCountMax bound, inclusively, how many enemies each sub-wave creates.
  /// </summary>
  public struct EnemyGenInfo
  {
    public int time_gap;
    public int round_number;
    public int nSpawnCountMin;
    public int nSpawnCountMax;

    /// <summary>
    /// Builds a filled struct in one expression, as used for the fixed level -1 rows.
    /// </summary>
    public static EnemyGenInfo init(int _time_gap, int _round_number, int _nSpawnCountMin, int _nSpawnCountMax)
    {
      return new EnemyGenInfo() { time_gap = _time_gap, round_number = _round_number, nSpawnCountMin = _nSpawnCountMin, nSpawnCountMax = _nSpawnCountMax };
    }
  }

  /// <summary>
  /// Last computed wait for lane 1; genGap2 to genGap4 hold the same for lanes 2 to 4.
  /// </summary>
  float genGap = 1f;
  float genGap2 = 1f;
  float genGap3 = 1f;
  float genGap4 = 1f;

  bool rndNum = true;//랜덤적용 or 수동적용 
  string[] cLevelEnemyType;//레벨별 몬스터 정보
  string[] cLevelEnemyType2;//레벨별 몬스터 정보
  string[] cLevelEnemyType3;//레벨별 몬스터 정보
  string[] cLevelEnemyType4;//레벨별 몬스터 정보

  EnemyGenInfo[] cLevelEnemyGenInfos;//레벨별 몬스터 정보
  EnemyGenInfo[] cLevelEnemyGenInfos2;//레벨별 몬스터 정보
  EnemyGenInfo[] cLevelEnemyGenInfos3;//레벨별 몬스터 정보
  EnemyGenInfo[] cLevelEnemyGenInfos4;//레벨별 몬스터 정보

  int cLevelRoundMax;//레벨별 몬스터 정보
  int cLevelRoundMax2;//레벨별 몬스터 정보
  int cLevelRoundMax3;//레벨별 몬스터 정보
  int cLevelRoundMax4;//레벨별 몬스터 정보

  /// <summary>
  /// Row index per lane; each lane coroutine stops once its index reaches the matching
  /// cLevelRoundMax.
  /// </summary>
  int cLevelRound; // 레벨 당 어느 몬스터 웨이브 수인지 숫자
  int cLevelRound2; // 레벨 당 어느 몬스터 웨이브 수인지 숫자
  int cLevelRound3; // 레벨 당 어느 몬스터 웨이브 수인지 숫자
  int cLevelRound4; // 레벨 당 어느 몬스터 웨이브 수인지 숫자
  /// <summary>
  /// Sub-wave counter within the current row, per lane, running from 0 to round_number - 1 and
  /// reset to 0 when the row advances. A value of 0 also selects the fixed 2 second wait.
  /// </summary>
  int cRoundRound; // 라운드 당 생성 몬스터 수
  int cRoundRound2; // 라운드 당 생성 몬스터 수
  int cRoundRound3; // 라운드 당 생성 몬스터 수
  int cRoundRound4; // 라운드 당 생성 몬스터 수

  int nGameTime;
  /// <summary>
  /// Set by the first instance that runs Start; later instances leave it unchanged but still run
  /// generate.
  /// </summary>
  public static LevelGenerator Instance = null;

  // Use this for initialization
  void Start() {
    if (Instance == null) {
      Instance = this;
    }

    generate();
  }

  // Update is called once per frame
  void Update() {

  }

  /// <summary>
  /// Fills the lane tables and starts all four spawn coroutines. Nothing is spawned while
  /// GameData.isLock is set, which LevelMenu sets when it opens its upgrade, shop and hero panels.
  /// </summary>
  void generate() {

    if (GameData.getInstance().isLock) {//Dictionary
      return;
    }

    //몬스터 소환 랜덤 / 수동 지정
    rndNum = true;

    // Level -1 uses hard-coded rows for lanes 1 and 2 only; lanes 3 and 4 keep a row count of 0,
    // so their coroutines end at once without reading their arrays. Lane 1 spawns type 1 about
    // every 5 s for 9999999 sub-waves, while lane 2 first runs 10 sub-waves of type "0", which
    // spawn nothing, before picking type 2 or 1.
    if (GameData.getInstance().cLevel == -1) {
      cLevelRoundMax = 1;
      cLevelEnemyType = new string[] { "1" };
      cLevelEnemyGenInfos = new EnemyGenInfo[]
      {
        EnemyGenInfo.init(5,9999999,1,2)
      };

      cLevelRoundMax2 = 2;
      cLevelEnemyType2 = new string[] { "0", "2_1" };
      cLevelEnemyGenInfos2 = new EnemyGenInfo[]
      {
        EnemyGenInfo.init(1,10,1,1),
        EnemyGenInfo.init(8,999999,1,3)
      };

    }
    else {

      //data_setup/table_stage/1.xls의 내용을 데이터 베이스에서 2중 딕셔너리로 불러와 파싱
      Dictionary<int, DefineStage> stage = Singleton<DBTableManager>.Instance.defineStages[GameData.getInstance().cLevel + 1];

      // Each lane restarts at row 0 and gets one entry per stage row.
      cLevelRound = 0;
      cLevelRoundMax = stage.Count;
      cLevelEnemyType = new string[cLevelRoundMax];
      cLevelEnemyGenInfos = new EnemyGenInfo[cLevelRoundMax];

      cLevelRound2 = 0;
      cLevelRoundMax2 = stage.Count;
      cLevelEnemyType2 = new string[cLevelRoundMax];
      cLevelEnemyGenInfos2 = new EnemyGenInfo[cLevelRoundMax];

      cLevelRound3 = 0;
      cLevelRoundMax3 = stage.Count;
      cLevelEnemyType3 = new string[cLevelRoundMax];
      cLevelEnemyGenInfos3 = new EnemyGenInfo[cLevelRoundMax];

      cLevelRound4 = 0;
      cLevelRoundMax4 = stage.Count;
      cLevelEnemyType4 = new string[cLevelRoundMax];
      cLevelEnemyGenInfos4 = new EnemyGenInfo[cLevelRoundMax];

      // Stage rows are keyed from 1, so array index i comes from stage[i + 1]. Each row fills all
      // four lanes from its columns numbered 1 to 4.
      for (int i = 0; i < cLevelRoundMax; i++) {
        cLevelEnemyType[i] = stage[i + 1].strMobTypes1;
        cLevelEnemyGenInfos[i].time_gap = stage[i + 1].nMobSpawnDelay1;
        cLevelEnemyGenInfos[i].round_number = stage[i + 1].nSubWave1;
        cLevelEnemyGenInfos[i].nSpawnCountMin = stage[i + 1].nMobSpawnMin1;
        cLevelEnemyGenInfos[i].nSpawnCountMax = stage[i + 1].nMobSpawnMax1;

        cLevelEnemyType2[i] = stage[i + 1].strMobTypes2;
        cLevelEnemyGenInfos2[i].time_gap = stage[i + 1].nMobSpawnDelay2;
        cLevelEnemyGenInfos2[i].round_number = stage[i + 1].nSubWave2;
        cLevelEnemyGenInfos2[i].nSpawnCountMin = stage[i + 1].nMobSpawnMin2;
        cLevelEnemyGenInfos2[i].nSpawnCountMax = stage[i + 1].nMobSpawnMax2;

        cLevelEnemyType3[i] = stage[i + 1].strMobTypes3;
        cLevelEnemyGenInfos3[i].time_gap = stage[i + 1].nMobSpawnDelay3;
        cLevelEnemyGenInfos3[i].round_number = stage[i + 1].nSubWave3;
        cLevelEnemyGenInfos3[i].nSpawnCountMin = stage[i + 1].nMobSpawnMin3;
        cLevelEnemyGenInfos3[i].nSpawnCountMax = stage[i + 1].nMobSpawnMax3;

        cLevelEnemyType4[i] = stage[i + 1].strMobTypes4;
        cLevelEnemyGenInfos4[i].time_gap = stage[i + 1].nMobSpawnDelay4;
        cLevelEnemyGenInfos4[i].round_number = stage[i + 1].nSubWave4;
        cLevelEnemyGenInfos4[i].nSpawnCountMin = stage[i + 1].nMobSpawnMin4;
        cLevelEnemyGenInfos4[i].nSpawnCountMax = stage[i + 1].nMobSpawnMax4;
      }
    }


    //몬스터 생성
    StartCoroutine("zombieGenerator");
    // The lanes run side by side on separate counters and share only createZombie.
    StartCoroutine("zombieGenerator2");
    StartCoroutine("zombieGenerator3");
    StartCoroutine("zombieGenerator4");

  }

  /// <summary>
  /// True only when all four lanes have passed their last row; a lane whose row count is 0 counts
  /// as done from the start.
  /// </summary>
  public bool IsAllLevelRoundComplite() {
    if (cLevelRound < cLevelRoundMax) {
      return false;
    }
    if (cLevelRound2 < cLevelRoundMax2) {
      return false;
    }
    if (cLevelRound3 < cLevelRoundMax3) {
      return false;
    }
    if (cLevelRound4 < cLevelRoundMax4) {
      return false;
    }

    return true;
  }

  /// <summary>
  /// Lane 1 spawn loop. Each pass waits, picks one type from the row's string and spawns a random
  /// count. This lane alone sets GameData.isEnd when its row index reaches the row count, including
  /// when the last row is skipped as empty.
  /// </summary>
  IEnumerator zombieGenerator() {//Dictionary
    string strValue;
    int nLoop;
    string[] strNumber;
    int tempNumber;


    while (cLevelRound < cLevelRoundMax) {

      strValue = cLevelEnemyType[cLevelRound];
      // An empty type string skips the row with no wait; lanes 2 to 4 do the same.
      if (strValue.Length <= 0) {
        cLevelRound++;
        if(cLevelRound >= cLevelRoundMax) {
          GameData.getInstance().isEnd = true;
        }
        continue;
      }

      // The wait is time_gap plus a random -0.2 to 0.5 s, so a gap of 5 gives 4.8 to 5.5 s. The
      // first sub-wave of each row replaces it with 2 s.
      genGap = cLevelEnemyGenInfos[cLevelRound].time_gap + Random.Range(-0.2f, 0.5f);
      nLoop = cLevelEnemyGenInfos[cLevelRound].round_number;

      if (cRoundRound == 0) {
        genGap = 2f;
      }

      yield return new WaitForSeconds(genGap);

      // The type string lists candidate enemy ids separated by '_', and one is chosen uniformly,
      // so "2_1" spawns type 2 or type 1 each sub-wave. An id of 0 spawns nothing but still counts
      // as a sub-wave.
      strNumber = strValue.Split("_"[0]);
      tempNumber = int.Parse(strNumber[Random.Range(0, strNumber.Length)]);

      if (tempNumber != 0) {
        int min = cLevelEnemyGenInfos[cLevelRound].nSpawnCountMin;
        int max = cLevelEnemyGenInfos[cLevelRound].nSpawnCountMax;

        // Random.Range with int arguments excludes its upper bound, hence max + 1: min 1 and max 3
        // give 1, 2 or 3. When max is not above min, exactly min enemies spawn.
        int count = min;
        if (count < max) {
          count = Random.Range(min, max + 1);
        }

        for (int j = 0; j < count; j++) {
          GameObject obj = createZombie(tempNumber);
          // Each further enemy is shifted another 0.3 units along x from its createZombie
          // position, so a count of 3 lands at +0, +0.3 and +0.6.
          obj.transform.Translate(j * 0.3f, 0, 0);
        }
      }

      // With round_number 3, sub-waves run at counters 0, 1 and 2, then the row advances. A
      // round_number of 1 or less gives one sub-wave per row.
      if (cRoundRound < (nLoop - 1)) {
        cRoundRound++;
      }
      else {
        cRoundRound = 0;
        cLevelRound++;

        if(cLevelRound >= cLevelRoundMax) {
          GameData.getInstance().isEnd = true;
        }
      }
    }
  }


  /// <summary>
  /// Lane 2 loop: the same steps as lane 1 on its own fields, except that it reads the type string
  /// after the wait and never sets GameData.isEnd.
  /// </summary>
  IEnumerator zombieGenerator2() {//Dictionary
    string strValue;
    int nLoop;
    string[] strNumber;
    int tempNumber;


    while (cLevelRound2 < cLevelRoundMax2) {

      if (cLevelEnemyType2[cLevelRound2].Length <= 0) {
        cLevelRound2++;
        continue;
      }

      genGap2 = cLevelEnemyGenInfos2[cLevelRound2].time_gap + Random.Range(-0.2f, 0.5f);
      nLoop = cLevelEnemyGenInfos2[cLevelRound2].round_number;

      if (cRoundRound2 == 0) {
        genGap2 = 2f;
      }

      yield return new WaitForSeconds(genGap2);

      strValue = cLevelEnemyType2[cLevelRound2];
      strNumber = strValue.Split("_"[0]);
      tempNumber = int.Parse(strNumber[Random.Range(0, strNumber.Length)]);

      if (tempNumber != 0) {
        int min = cLevelEnemyGenInfos2[cLevelRound2].nSpawnCountMin;
        int max = cLevelEnemyGenInfos2[cLevelRound2].nSpawnCountMax;

        int count = min;
        if (count < max) {
          count = Random.Range(min, max + 1);
        }

        for (int j = 0; j < count; j++) {
          GameObject obj = createZombie(tempNumber);
          obj.transform.Translate(j * 0.3f, 0, 0);
        }
      }

      if (cRoundRound2 < (nLoop - 1)) {
        cRoundRound2++;
      }
      else {
        cRoundRound2 = 0;
        cLevelRound2++;
      }
    }
  }

  /// <summary>
  /// Lane 3 loop, the same steps as lane 2 on the third set of fields.
  /// </summary>
  IEnumerator zombieGenerator3() {//Dictionary
    string strValue;
    int nLoop;
    string[] strNumber;
    int tempNumber;


    while (cLevelRound3 < cLevelRoundMax3) {

      if (cLevelEnemyType3[cLevelRound3].Length <= 0) {
        cLevelRound3++;
        continue;
      }

      genGap3 = cLevelEnemyGenInfos3[cLevelRound3].time_gap + Random.Range(-0.2f, 0.5f);
      nLoop = cLevelEnemyGenInfos3[cLevelRound3].round_number;

      if (cRoundRound3 == 0) {
        genGap3 = 2f;
      }

      yield return new WaitForSeconds(genGap3);

      strValue = cLevelEnemyType3[cLevelRound3];
      strNumber = strValue.Split("_"[0]);
      tempNumber = int.Parse(strNumber[Random.Range(0, strNumber.Length)]);

      if (tempNumber != 0) {
        int min = cLevelEnemyGenInfos3[cLevelRound3].nSpawnCountMin;
        int max = cLevelEnemyGenInfos3[cLevelRound3].nSpawnCountMax;

        int count = min;
        if (count < max) {
          count = Random.Range(min, max + 1);
        }

        for (int j = 0; j < count; j++) {
          GameObject obj = createZombie(tempNumber);
          obj.transform.Translate(j * 0.3f, 0, 0);
        }
      }

      if (cRoundRound3 < (nLoop - 1)) {
        cRoundRound3++;
      }
      else {
        cRoundRound3 = 0;
        cLevelRound3++;
      }
    }
  }

  /// <summary>
  /// Lane 4 loop, the same steps on the fourth set of fields.
  /// </summary>
  IEnumerator zombieGenerator4() {//Dictionary
    string strValue;
    int nLoop;
    string[] strNumber;
    int tempNumber;


    while (cLevelRound4 < cLevelRoundMax4) {

      if (cLevelEnemyType4[cLevelRound4].Length <= 0) {
        cLevelRound4++;
        continue;
      }

      genGap4 = cLevelEnemyGenInfos4[cLevelRound4].time_gap + Random.Range(-0.2f, 0.5f);
      nLoop = cLevelEnemyGenInfos4[cLevelRound4].round_number;

      if (cRoundRound4 == 0) {
        genGap4 = 2f;
      }

      yield return new WaitForSeconds(genGap4);

      strValue = cLevelEnemyType4[cLevelRound4];
      strNumber = strValue.Split("_"[0]);
      tempNumber = int.Parse(strNumber[Random.Range(0, strNumber.Length)]);

      if (tempNumber != 0) {
        int min = cLevelEnemyGenInfos4[cLevelRound4].nSpawnCountMin;
        int max = cLevelEnemyGenInfos4[cLevelRound4].nSpawnCountMax;

        int count = min;
        if (count < max) {
          count = Random.Range(min, max + 1);
        }

        for (int j = 0; j < count; j++) {
          GameObject obj = createZombie(tempNumber);
          obj.transform.Translate(j * 0.3f, 0, 0);
        }
      }

      if (cRoundRound4 < (nLoop - 1)) {
        cRoundRound4++;
      }
      else {
        cRoundRound4 = 0;
        cLevelRound4++;
      }
    }
  }

  /// <summary>
  /// Spawns the supporter whose id keys defineSurppoters, cloning the scene object named by its
  /// strPrefab. Ids 1000 to 1007 each have a fixed spawn point, several sharing (-4.16, -2.06). The
  /// clone is activated, gets its table entry through setInfo, is sent startMove, and is tagged
  /// "Player" on itself and its first child; then the summon sound plays.
  /// </summary>
  public GameObject createSuppoter(int suppoterType) { //Dictionary
    GameObject suppoter;
    GameObject suppoterObject = null;

    DefineSurppoter surppoter = Singleton<DBTableManager>.Instance.defineSurppoters[suppoterType];
    suppoter = GameObject.Find(surppoter.strPrefab);
    switch (suppoterType) {
      case 1000:
        suppoterObject = Instantiate(suppoter, new Vector3(-5.87f, -0.98f, 0), Quaternion.identity);//table.suppoter_data 의 row에 상응하
        break;
      case 1001:
        suppoterObject = Instantiate(suppoter, new Vector3(-4.16f, -2.06f, 0), Quaternion.identity);//table.suppoter_data 의 row에 상응하
        break;
      case 1002:
        suppoterObject = Instantiate(suppoter, new Vector3(-4.22f, 0.22f, 0), Quaternion.identity);//table.suppoter_data 의 row에 상응하
        break;
      case 1003:
        suppoterObject = Instantiate(suppoter, new Vector3(-4.16f, -2.06f, 0), Quaternion.identity);//table.suppoter_data 의 row에 상응하
        break;
      case 1004:
        suppoterObject = Instantiate(suppoter, new Vector3(-4.95f, -0.31f, 0), Quaternion.identity);//table.suppoter_data 의 row에 상응하
        break;
      case 1005:
        suppoterObject = Instantiate(suppoter, new Vector3(-4.16f, -2.06f, 0), Quaternion.identity);//table.suppoter_data 의 row에 상응하
        break;
      case 1006:
        suppoterObject = Instantiate(suppoter, new Vector3(-4.16f, -2.06f, 0), Quaternion.identity);//table.suppoter_data 의 row에 상응하
        break;
      case 1007:
        suppoterObject = Instantiate(suppoter, new Vector3(-4.16f, -2.06f, 0), Quaternion.identity);//table.suppoter_data 의 row에 상응하
        break;
    }

    suppoterObject.SetActive(true);
    suppoterObject.SendMessage("setInfo", surppoter);
    suppoterObject.SendMessage("startMove");
    suppoterObject.tag = "Player";
    suppoterObject.transform.GetChild(0).tag = "Player";

    MusicManager.instance.PlaySFX("summons");

    return suppoterObject;
  }

  /// <summary>
  /// Clones the scene object named by the monster's strPrefab at this generator's position plus a
  /// per-type offset. Most types only jitter vertically, type 10 is also pushed 2 to 5.9 units
  /// left, and ids without a case spawn at the generator's position.
  /// </summary>
  public GameObject createZombie(int zombieType) {
    GameObject zombie;
    GameObject zombieObject;
    Vector3 pos = this.transform.position;

    DefineMonster monster = Singleton<DBTableManager>.Instance.defineMonsters[zombieType];
    zombie = GameObject.Find(monster.strPrefab);

    switch (zombieType) {
      case 1:
        pos += new Vector3(0f, Random.Range(-1f, 1f), 0);
        break;
      case 2:
        pos += new Vector3(0f, Random.Range(1f, 2f), 0);
        break;
      case 3:
        pos += new Vector3(0, Random.Range(-0.05f, 0.05f), 0);
        break;
      case 4:
        pos += new Vector3(0, Random.Range(-0.1f, 0.1f), 0);
        break;
      case 5:
        pos += new Vector3(0, Random.Range(-0.1f, 0.1f), 0);
        break;
      case 6:
        pos += new Vector3(0, Random.Range(-0.1f, 0.1f), 0);
        break;
      case 7:
        pos += new Vector3(0, Random.Range(-1f, 1f), 0);
        break;
      case 8:
        pos += new Vector3(0, Random.Range(-0.1f, 0.1f), 0);
        break;
      case 9:
        pos += new Vector3(0, Random.Range(-0.05f, 0.05f), 0);
        break;
      case 10:
        pos += new Vector3(-Random.Range(2f, 5.9f), Random.Range(0f, 1f), 0);
        break;
      case 11:
        pos += new Vector3(0, Random.Range(-1f, 1f), 0);
        break;
      case 12:
        pos += new Vector3(0, Random.Range(-0.1f, 0.1f), 0);
        break;
      case 99:
        pos += new Vector3(0, Random.Range(-0.1f, 0.1f), 0);
        break;
      case 100:
        pos += new Vector3(0, Random.Range(-1f, -1.05f), 0);
        break;
    }

    // The clone is activated explicitly, then gets its table entry and its id before any movement
    // starts.
    zombieObject = Instantiate(zombie, pos, Quaternion.identity);
    zombieObject.SetActive(true);
    zombieObject.SendMessage("setInfo", monster);
    zombieObject.GetComponent<EnemyBase>().nIndex = zombieType;

    // Ids above 1000 are bosses: a remainder of 1 enables Boss_Eye and 2 enables Boss_Snowman, and
    // no startMove message is sent to them. Ids of 1000 and below receive startMove instead.
    if (zombieType > 1000) {
      if (zombieType % 1000 == 1) {
        zombieObject.GetComponent<Boss_Eye>().enabled = true;
      }
      else if (zombieType % 1000 == 2) {
        zombieObject.GetComponent<Boss_Snowman>().enabled = true;
      }
    }
    else {
      zombieObject.SendMessage("startMove");
    }
    zombieObject.tag = "enemy";

    return zombieObject;
  }

}
