/*
 * Tracks the player's life and level-up progress in GameData and ends the game in a win or a loss.
 * Start fills life from the level table, sums the expected enemy HP of the current level's stages,
 * and reads the first experience threshold. After that, FixedUpdate checks for a level-up on every
 * physics step. Damage arrives through hurt as a damage-and-position array, and the game is lost
 * once life reaches 0. checkwin and gameWin end the game the other way. The HP text and bar are
 * updated from GameData after each change.
 */
using UnityEngine;
using System.Collections;
using SA.Common.Pattern;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Collections.Generic;

// 哨兵（用来判定游戏失败/胜利的地方）
public class Wall : MonoBehaviour
{
	public Image hppbr;
	Animator anim;
	GameObject hero;
	public Text txthp;

	Vector3 camStartPos;

	// 升级经验
	float levelupEXP = 0f;
	public GameObject PanelGameOver;
	HpText hpText;
	bool isdead = false;
	bool isluping = false;
	GameObject lupmc;
	GameObject luptxt;

	void Start ()
	{
		anim = transform.parent.GetComponent<Animator> ();
		initHP ();
		initEnemyHP ();
		camStartPos = Camera.main.transform.position;

		// 初始升级经验
		levelupEXP = Singleton<DBTableManager>.Instance.defineLevels [GameData.getInstance ().myLevel].nMaxExp;
		GameData.getInstance ().levelExp = GameData.getInstance ().cExp;
	}

	void FixedUpdate ()
	{
		// 刷新升级经验
		refreshExpPbr ();
	}

	void initHP ()
	{
		if (hppbr == null) {
			hppbr = GameObject.Find ("pbrhp").GetComponent<Image> ();
		}
		hppbr.fillAmount = 1;

		GameData gd = GameData.getInstance();
		DBTableManager db = Singleton<DBTableManager>.Instance;
		GameData.getInstance ().life = 1200 + (GameData.getInstance ().myLevel - 1) * 100;
		int lv = GameData.getInstance().myLevel;
		// The level index is capped at the table's count before use, and that row's nHP becomes
		// both current and maximum life, so every call refills life.
		if(lv >Singleton<DBTableManager>.Instance.defineLevels.Count){
			lv = Singleton<DBTableManager>.Instance.defineLevels.Count;
		}
		gd.life = db.defineLevels[lv].nHP;
		gd.maxLife = gd.life;
		hero = GameObject.Find ("hero");
		if (txthp == null) {
			txthp = GameObject.Find ("hearthpTxt").GetComponent<Text>();
		}
		txthp.text = GameData.getInstance().life + "/" + GameData.getInstance().maxLife;
	}

	void initEnemyHP() {
		GameData gd = GameData.getInstance();
		DBTableManager db = Singleton<DBTableManager>.Instance;

		// Stages are read from the entry one above cLevel, and each stage in it adds the estimated
		// HP of its four mob groups.
		Dictionary<int, DefineStage> ds = db.defineStages [gd.cLevel + 1];
		float tmpStagesAllHp = 0;
		// 遍历每一关
		foreach (var item in ds) {
			DefineStage stage = item.Value;
			
			// 每一大怪出现的波次
			tmpStagesAllHp += getStageEnemyHP (stage.strMobTypes1, stage.nSubWave1, stage.nMobSpawnMin1);
			tmpStagesAllHp += getStageEnemyHP (stage.strMobTypes2, stage.nSubWave2, stage.nMobSpawnMin2);
			tmpStagesAllHp += getStageEnemyHP (stage.strMobTypes3, stage.nSubWave3, stage.nMobSpawnMin3);
			tmpStagesAllHp += getStageEnemyHP (stage.strMobTypes4, stage.nSubWave4, stage.nMobSpawnMin4);
		}

		gd.enemyHP = tmpStagesAllHp;
		gd.enemyMaxHP = tmpStagesAllHp;
	}

	int getStageEnemyHP (string strMobTypes, int nSubWave, int nMobSpawnMin)
	{
		// Starting at int.MaxValue lets the first known monster set the minimum; ids missing from
		// the table are skipped.
		int hp = int.MaxValue;

		Debug.Log ("getStageEnemyHP " + strMobTypes);
		string[] sts = strMobTypes.Split ('_');
		DBTableManager db = Singleton<DBTableManager>.Instance;
		for (int i = 0; i < sts.Length; i++) {
			int idx = Convert.ToInt32 (sts [i]);
			if (db.defineMonsters.ContainsKey (idx)) {
				int nTmpHp = db.defineMonsters [idx].hp;
				if (hp > nTmpHp) {
					hp = nTmpHp;
				}
			}
		}
		// If no id in the list is known, the group adds nothing.
		if (hp == int.MaxValue) {
			return 0;
		}
		// The weakest HP is multiplied by the subwave count and the minimum spawn count: types 3_7
		// with HP 40 and 60, 2 subwaves and 3 mobs give 40 × 2 × 3 = 240.
		hp *= nSubWave;
		hp *= nMobSpawnMin;
		return hp;
	}

	void hurt (float[] cHurtInfo)
	{
		if (isdead) {
			return;
		}
		if (hpText == null) {
			hpText = GameObject.Find ("HpText").GetComponent<HpText> ();
		}
		
		GameObject texthit = hpText.spawnText(new Vector3(cHurtInfo[1], cHurtInfo[2], 0), (int)cHurtInfo[0]);
		// The floating damage number lives for only 0.2 s.
		GameObject.Destroy (texthit, .2f);
		
		GameData.getInstance ().life -= cHurtInfo[0];
		if (GameData.getInstance ().life < 0) {
			GameData.getInstance ().life = 0;
		}
		
		txthp.text = GameData.getInstance ().life + "/" + GameData.getInstance ().maxLife;
		hppbr.fillAmount = GameData.getInstance ().life / GameData.getInstance ().maxLife;
		// Hits of 100 or more shake the camera, and resetPos then puts it back at the position
		// saved in Start.
		if (cHurtInfo [0] >= 100) {
			Camera.main.DOShakePosition (0.7f, 3f, 10, 90).OnComplete (resetPos);
		}

		if (GameData.getInstance ().life <= 0) {
			// isdead is set first, so later hits return at once and the game-over steps run only
			// once.
			isdead = true;
			anim.SetTrigger ("dead");
			TDGameManager.getInstance ().playSfx ("wallclapse");
			GameData.getInstance ().isFail = true;
			hero.SetActive (false);
			PanelGameOver.SetActive (true);
			GameObject.Find ("ground").SendMessage ("over");
		}
	}

	void resetPos ()
	{
		Camera.main.transform.position = camStartPos;
	}

	void refreshExpPbr ()
	{
		GameData gd = GameData.getInstance ();

        // 升级 (none past the last level of csv/level)
        if (gd.levelExp >= levelupEXP && gd.myLevel < Singleton<DBTableManager>.Instance.defineLevels.Count) {
            gd.myLevel++;
            if (gd.myLevel > Singleton<DBTableManager>.Instance.defineLevels.Count)
            {
                gd.myLevel = Singleton<DBTableManager>.Instance.defineLevels.Count;
            }

            #region 更新成就
            // 升级要更新成就了
            string tmpArchives = string.Empty;

            switch (gd.myLevel)
            {
                case 5:
                    tmpArchives = "ACHIEVEMENT_ID_LEVEL_5";
                    break;
                case 10:
                    tmpArchives = "ACHIEVEMENT_ID_LEVEL_10";
                    break;
                case 15:
                    tmpArchives = "ACHIEVEMENT_ID_LEVEL_15";
                    break;
                case 20:
                    tmpArchives = "ACHIEVEMENT_ID_LEVEL_20";
                    break;
                case 25:
                    tmpArchives = "ACHIEVEMENT_ID_LEVEL_25";
                    break;
                case 30:
                    tmpArchives = "ACHIEVEMENT_ID_LEVEL_30";
                    break;
                case 40:
                    tmpArchives = "ACHIEVEMENT_ID_LEVEL_40";
                    break;
                default:
                    break;
            }
            // 更新成就
            if (!string.IsNullOrEmpty(tmpArchives))
            {
                // While not connected, the achievement id is queued in reservArchives and saved
                // instead of being unlocked.
                if (GooglePlayConnection.Instance.IsConnected)
                {
                    GooglePlayManager.Instance.UnlockAchievementById(tmpArchives);
                }
                else
                {
                    gd.reservArchives.Add(tmpArchives);
                    gd.SaveReservArchives();
                }
            }


            #endregion 更新成就 end

            // The threshold is subtracted and the remainder kept, truncated to whole numbers: 130
            // experience against a threshold of 100 leaves 30.
            gd.levelExp = (int)GameData.getInstance().levelExp - (int)levelupEXP;


			levelupEXP = Singleton<DBTableManager>.Instance.defineLevels [GameData.getInstance ().myLevel].nMaxExp;

			lupmc = GameObject.Find ("congleveup");
			lupmc.GetComponent<Animator> ().SetTrigger ("lup");
			lupmc.transform.position = new Vector3 (1, 0, 0);

			luptxt = lupmc.transform.Find ("congleveuptxt").gameObject;
			luptxt.transform.localScale = new Vector3 (0.1f, 0.1f, 1f);

			// SetUpdate(true) runs these tweens on unscaled time, so the banner still animates
			// when timeScale is 0.
			luptxt.transform.DOScale (new Vector3 (0.7f, 0.7f, 1f), 1f).SetEase (Ease.OutBounce).OnComplete (() => {
            }).SetUpdate (true);
			// Moving to its own local position changes nothing on screen; the 1.5 s tween only
			// delays waitlupanimover.
			luptxt.transform.DOLocalMove (luptxt.transform.localPosition, 1.5f).OnComplete (waitlupanimover).SetUpdate (true);

			TDGameManager.getInstance ().playSfx ("levelup");
			// Reaching a new level refills life to that level's HP.
			initHP ();
		}
	}

	void waitlupanimover ()
	{
		SpriteRenderer tsp1 = lupmc.GetComponent<SpriteRenderer> ();
		SpriteRenderer tsp2 = luptxt.GetComponent<SpriteRenderer> ();
		tsp1.DOFade (0f, 1f).OnComplete (() => {
			// After the fade, the banner is shoved far off-screen and its colors are reset, so the
			// next level-up shows it at full opacity.
			lupmc.transform.Translate (new Vector3 (-100000, 0, 0));
			tsp1.color = Color.white;
			tsp2.color = Color.white;
		}).SetUpdate (true);
		;

		tsp2.DOFade (0f, 0.7f).SetUpdate (true);
        ;
	}

	void gameWin ()
	{
		GameData.getInstance ().isWin = true;
		PanelGameOver.SetActive (true);
		GameObject.Find ("ground").SendMessage ("over");
	}

	//检查是否胜利
	void checkwin ()
	{
		if (LevelGenerator.Instance.IsAllLevelRoundComplite ()) {
			// Restarting the coroutine means only the latest call's 2 s wait decides the win, and
			// only if no enemy-tagged object remains at that moment.
			StopCoroutine ("waitdie");
			StartCoroutine ("waitdie");
		}

	}

	IEnumerator waitdie ()
	{
		yield return new WaitForSeconds (2);
		int nEnemy = GameObject.FindGameObjectsWithTag ("enemy").Length;
		if (nEnemy == 0) {
			gameWin ();
		}
	}
	
	void refreshHp(){
		hppbr.fillAmount = GameData.getInstance().life / GameData.getInstance().maxLife;
		
		txthp.text = GameData.getInstance().life + "/" + GameData.getInstance().maxLife;
	}
}
