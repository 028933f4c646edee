/*
 * Builds the end-of-level summary from GameData: Start fills the localized labels and plays the
 * win or lose sound, then gameOver slides the panel in, awards stars from the remaining-life ratio
 * and, on a win, saves experience, stars and gold before calling refreshView for level unlocks,
 * replay gold, score and leaderboard. All these writes go to PlayerPrefs and are flushed once at
 * the end of gameOver. Tweens use unscaled time because the slide's completion freezes the game
 * with timeScale 0. Both buttons hand a target scene to the fade panel and destroy this panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SA.Common.Pattern;

public class PanelGameOver : MonoBehaviour
{
	public Text txt_title;
	public Text txt_totalbuild;
	public Text txt_timeused;
	public Text txt_totalkilled;
	public Text txt_coin;
	public Text txt_totalscore;
	public Text txt_totalArrowNum;
	public Text txt_timeusedNum;
	public Text txt_totalkilledNum;
	public Text txt_CoinNum;
	public Text txt_totalscoreNum;
	public Text txt_btnLeft;
	public Text txt_btnRight;
	public GameObject txtImageDefeat;
	public GameObject txtImageClear;
	public Text panelTitle;
	
	/// <summary>
	/// Filled star objects under _bg/starContainer, looked up in gameOver; star1 to star3 are shown
	/// in order for one to three stars.
	/// </summary>
	private GameObject star1;
	private GameObject star2;
	private GameObject star3;
	private GameObject testar1;
	private GameObject testar2;
	private GameObject testar3;
	/// <summary>
	/// Expected to carry PanelFade; OnClick calls its fadeIn by name through SendMessage.
	/// </summary>
	public GameObject panelFade;

	private bool isEn = true;

	void Start ()
	{
		init ();
		gameOver ();
	}

	// Update is called once per frame
	void Update ()
	{
	}
	
	/// <summary>
	/// The button's GameObject name picks the scene: btnleft reloads the game scene, btnright
	/// returns to the level menu. The panel is destroyed for any button, matched or not.
	/// </summary>
	public void OnClick (GameObject g)
	{
		switch (g.name) {
		case "btnleft":			
			TDGameManager.getInstance ().playSfx ("click");
			// The fade panel is activated so its image shows; its fadeIn sets timeScale back to 1
			// before loading, which matters because stopAll has frozen time.
			panelFade.SetActive (true);
			panelFade.SendMessage ("fadeIn", "game");
			break;
		case "btnright":			
			TDGameManager.getInstance ().playSfx ("click");
            panelFade.SetActive(true);
            panelFade.SendMessage("fadeIn", "LevelMenu");
			break;
		}
		Destroy (gameObject);
	}

	void init ()
	{
		panelTitle.text = Singleton<Localization>.Instance.GetString ("summary");
		if (GameData.getInstance ().isWin) {
			txt_title.text = Singleton<Localization>.Instance.GetString ("missionAcc");
		}
		else {
			txt_title.text = Singleton<Localization>.Instance.GetString ("missionFail");
		}
		txt_totalbuild.text = Singleton<Localization>.Instance.GetString ("totalShoot");
		txt_timeused.text = Singleton<Localization>.Instance.GetString ("timeUsed");
		txt_totalkilled.text = Singleton<Localization>.Instance.GetString ("totalKill");
		txt_coin.text = Singleton<Localization>.Instance.GetString ("coinGet");
		txt_totalscore.text = Singleton<Localization>.Instance.GetString ("totalScore");
		txt_btnRight.text = Singleton<Localization>.Instance.GetString ("btnOK");
		txt_btnLeft.text = Singleton<Localization>.Instance.GetString ("btnRetry");
		
		if (GameData.getInstance ().isWin) {			
			MusicManager.instance.PlaySFX ("win_result");
		} else {
			MusicManager.instance.PlaySFX ("lose_result");
		}
		// Time runs normally while the panel slides in; stopAll sets it to 0 once the slide
		// completes.
		Time.timeScale = 1;
	}

	/// <summary>
	/// Updates progression keys in PlayerPrefs and the shown numbers; it does not call
	/// PlayerPrefs.Save itself and relies on gameOver to flush.
	/// </summary>
	void refreshView ()
	{
		GameData gd = GameData.getInstance ();
		if (gd.isWin) {
			// -1 marks a key never written; both counters are read before any change so each case
			// compares the stored values.
			int updateLevelReached2 = PlayerPrefs.GetInt (GlobalValue.levelReached2, -1);
			int updateLevelReached = PlayerPrefs.GetInt (GlobalValue.levelReached, -1);
			Debug.Log ("Win LevelReched=" + updateLevelReached2 + " cLevel=" + gd.cLevel);
			// Only runs coming from the level menu can advance the two reached counters, and only
			// at the listed levels. Each case moves a counter up by one when it holds the expected
			// value, e.g. winning level 10 with levelReached2 at 8 stores 9; any other stored
			// value is left alone.
			if(gd.strPrevScene=="LevelMenu"){
				switch( gd.cLevel){
				// Level 4 sets the counters to 1 only when they have never been written.
				case 4:
					if (updateLevelReached2 == -1) {
						PlayerPrefs.SetInt (GlobalValue.levelReached2, 1);
					}
					if (updateLevelReached == -1) {					
						PlayerPrefs.SetInt (GlobalValue.levelReached, 1);
					}			
					break;
				case 10:
					if (updateLevelReached2 == 8) {
						PlayerPrefs.SetInt (GlobalValue.levelReached2, 9);
					}
					if (updateLevelReached == 8) {					
						PlayerPrefs.SetInt (GlobalValue.levelReached, 9);
					}			
					break;
				case 17:
					if (updateLevelReached2 == 15) {
						PlayerPrefs.SetInt (GlobalValue.levelReached2, 16);
					}
					if (updateLevelReached == 15) {					
						PlayerPrefs.SetInt (GlobalValue.levelReached, 16);
					}			
					break;
				case 23:
					if (updateLevelReached2 == 23) {
						PlayerPrefs.SetInt (GlobalValue.levelReached2, 24);
					}
					if (updateLevelReached == 23) {					
						PlayerPrefs.SetInt (GlobalValue.levelReached, 24);
					}			
					break;
				case 28:
					if (updateLevelReached2 == 29) {
						PlayerPrefs.SetInt (GlobalValue.levelReached2, 30);
					}
					if (updateLevelReached == 29) {					
						PlayerPrefs.SetInt (GlobalValue.levelReached, 30);
					}			
					break;
				case 33:
					if (updateLevelReached2 == 34) {
						PlayerPrefs.SetInt (GlobalValue.levelReached2, 35);
					}
					if (updateLevelReached == 34) {					
						PlayerPrefs.SetInt (GlobalValue.levelReached, 35);
					}			
					break;
				case 39:
					if (updateLevelReached2 == 40) {
						PlayerPrefs.SetInt (GlobalValue.levelReached2, 41);
					}
					if (updateLevelReached == 40) {					
						PlayerPrefs.SetInt (GlobalValue.levelReached, 41);
					}			
					break;
				case 43:
					if (updateLevelReached2 == 45) {
						PlayerPrefs.SetInt (GlobalValue.levelReached2, 46);
					}
					if (updateLevelReached == 45) {					
						PlayerPrefs.SetInt (GlobalValue.levelReached, 46);
					}			
					break;
				case 49:
					if (updateLevelReached2 == 50) {
						PlayerPrefs.SetInt (GlobalValue.levelReached2, 51);
					}
					if (updateLevelReached == 50) {					
						PlayerPrefs.SetInt (GlobalValue.levelReached, 51);
					}			
					break;
				case 56:
					if (updateLevelReached2 == 55) {
						PlayerPrefs.SetInt (GlobalValue.levelReached2, 56);
					}
					if (updateLevelReached == 55) {					
						PlayerPrefs.SetInt (GlobalValue.levelReached, 56);
					}			
					break;
				}		
			
				// Reloads both counters into GameData so it matches what is now stored.
				gd.nLevelReached2 = PlayerPrefs.GetInt (GlobalValue.levelReached2, -1);
				gd.nLevelReached = PlayerPrefs.GetInt (GlobalValue.levelReached, -1);
			}

			// A level already passed counts as a replay and the player keeps a third of levelGold:
			// with 900, gold drops by 600 and 300 is shown; with 1000, integer division keeps 333
			// and removes 667.
			if (gd.levelPassed > gd.cLevel) {
				gd.gold -= gd.levelGold - gd.levelGold / 3;
				PlayerPrefs.SetInt ("gold", gd.gold);
				gd.levelGold /= 3;
			} else {
				// First clear: levels 10, 23, 33 and 44 store index 1 to 4 under
				// currentLevelPannel.
				switch (gd.cLevel) {
				case 10:
					PlayerPrefs.SetInt ("currentLevelPannel", 1);
					break;
				case 23:
					PlayerPrefs.SetInt ("currentLevelPannel", 2);
					break;
				case 33:
					PlayerPrefs.SetInt ("currentLevelPannel", 3);
					break;
				case 44:
					PlayerPrefs.SetInt ("currentLevelPannel", 4);
					break;
				}
				// levelPassed becomes one past the cleared level, so clearing level 0 gives 1 and
				// sets the reviewPopup flag.
				gd.levelPassed = gd.cLevel + 1;
				if (gd.levelPassed == 1) {
					PlayerPrefs.SetInt ("reviewPopup", 1);
				}
				PlayerPrefs.SetInt ("levelPassed", gd.levelPassed);
			}		
			
			
		} else {
			// A loss awards no coins, so the coin total shows 0.
			gd.levelGold = 0;
		}

		// 숫자들
		txt_timeusedNum.text = gd.timeelaspe.ToString () + "s";
		txt_totalArrowNum.text = gd.nShoot.ToString ();
		txt_totalkilledNum.text = gd.enemyKilled.ToString ();
		txt_CoinNum.text = gd.levelGold.ToString ();
		// Elapsed seconds count against the score: unitScore 500, otherScore 200 and 60 s give
		// 640, and the result can go negative.
		int totalScore = gd.unitScore + gd.otherScore - gd.timeelaspe;
		txt_totalscoreNum.text = totalScore.ToString ();
		
		// Null or empty stored scores become "0" so int.Parse below does not throw.
		if (gd.levelScore [gd.cLevel] == null) {
			gd.levelScore [gd.cLevel] = "0";
		}
		if (gd.levelScore [gd.cLevel].Length <= 0) {
			gd.levelScore [gd.cLevel] = "0";
		}
		int bestScore = 0;
		// The new total is parsed back from the label text just written; the higher of stored and
		// new replaces the stored score.
		bestScore = Mathf.Max (int.Parse (gd.levelScore [gd.cLevel]), int.Parse (txt_totalscoreNum.text));
		gd.levelScore [gd.cLevel] = bestScore.ToString ();
		
		// Levels 0 to 58 each have their own leaderboard id; any other level leaves the id empty
		// and nothing is submitted.
		string leaderBoardId = string.Empty;
		switch (gd.cLevel) {
		case 0:
			leaderBoardId = "LEADERBOARD_ID_00";
			break;
		case 1:
			leaderBoardId = "LEADERBOARD_ID_01";
			break;
		case 2:
			leaderBoardId = "LEADERBOARD_ID_02";
			break;
		case 3:
			leaderBoardId = "LEADERBOARD_ID_03";
			break;
		case 4:
			leaderBoardId = "LEADERBOARD_ID_04";
			break;
		case 5:
			leaderBoardId = "LEADERBOARD_ID_05";
			break;
		case 6:
			leaderBoardId = "LEADERBOARD_ID_06";
			break;
		case 7:
			leaderBoardId = "LEADERBOARD_ID_07";
			break;
		case 8:
			leaderBoardId = "LEADERBOARD_ID_08";
			break;
		case 9:
			leaderBoardId = "LEADERBOARD_ID_09";
			break;
		case 10:
			leaderBoardId = "LEADERBOARD_ID_10";
			break;
		case 11:
			leaderBoardId = "LEADERBOARD_ID_11";
			break;
		case 12:
			leaderBoardId = "LEADERBOARD_ID_12";
			break;
		case 13:
			leaderBoardId = "LEADERBOARD_ID_13";
			break;
		case 14:
			leaderBoardId = "LEADERBOARD_ID_14";
			break;
		case 15:
			leaderBoardId = "LEADERBOARD_ID_15";
			break;
		case 16:
			leaderBoardId = "LEADERBOARD_ID_16";
			break;
		case 17:
			leaderBoardId = "LEADERBOARD_ID_17";
			break;
		case 18:
			leaderBoardId = "LEADERBOARD_ID_18";
			break;
		case 19:
			leaderBoardId = "LEADERBOARD_ID_19";
			break;
		case 20:
			leaderBoardId = "LEADERBOARD_ID_20";
			break;
		case 21:
			leaderBoardId = "LEADERBOARD_ID_21";
			break;
		case 22:
			leaderBoardId = "LEADERBOARD_ID_22";
			break;
		case 23:
			leaderBoardId = "LEADERBOARD_ID_23";
			break;
		case 24:
			leaderBoardId = "LEADERBOARD_ID_24";
			break;
		case 25:
			leaderBoardId = "LEADERBOARD_ID_25";
			break;
		case 26:
			leaderBoardId = "LEADERBOARD_ID_26";
			break;
		case 27:
			leaderBoardId = "LEADERBOARD_ID_27";
			break;
		case 28:
			leaderBoardId = "LEADERBOARD_ID_28";
			break;
		case 29:
			leaderBoardId = "LEADERBOARD_ID_29";
			break;
		case 30:
			leaderBoardId = "LEADERBOARD_ID_30";
			break;
		case 31:
			leaderBoardId = "LEADERBOARD_ID_31";
			break;
		case 32:
			leaderBoardId = "LEADERBOARD_ID_32";
			break;
		case 33:
			leaderBoardId = "LEADERBOARD_ID_33";
			break;
		case 34:
			leaderBoardId = "LEADERBOARD_ID_34";
			break;
		case 35:
			leaderBoardId = "LEADERBOARD_ID_35";
			break;
		case 36:
			leaderBoardId = "LEADERBOARD_ID_36";
			break;
		case 37:
			leaderBoardId = "LEADERBOARD_ID_37";
			break;
		case 38:
			leaderBoardId = "LEADERBOARD_ID_38";
			break;
		case 39:
			leaderBoardId = "LEADERBOARD_ID_39";
			break;
		case 40:
			leaderBoardId = "LEADERBOARD_ID_40";
			break;
		case 41:
			leaderBoardId = "LEADERBOARD_ID_41";
			break;
		case 42:
			leaderBoardId = "LEADERBOARD_ID_42";
			break;
		case 43:
			leaderBoardId = "LEADERBOARD_ID_43";
			break;
		case 44:
			leaderBoardId = "LEADERBOARD_ID_44";
			break;
		case 45:
			leaderBoardId = "LEADERBOARD_ID_45";
			break;
		case 46:
			leaderBoardId = "LEADERBOARD_ID_46";
			break;
		case 47:
			leaderBoardId = "LEADERBOARD_ID_47";
			break;
		case 48:
			leaderBoardId = "LEADERBOARD_ID_48";
			break;
		case 49:
			leaderBoardId = "LEADERBOARD_ID_49";
			break;
		case 50:
			leaderBoardId = "LEADERBOARD_ID_50";
			break;
		case 51:
			leaderBoardId = "LEADERBOARD_ID_51";
			break;
		case 52:
			leaderBoardId = "LEADERBOARD_ID_52";
			break;
		case 53:
			leaderBoardId = "LEADERBOARD_ID_53";
			break;
		case 54:
			leaderBoardId = "LEADERBOARD_ID_54";
			break;
		case 55:
			leaderBoardId = "LEADERBOARD_ID_55";
			break;
		case 56:
			leaderBoardId = "LEADERBOARD_ID_56";
			break;
		case 57:
			leaderBoardId = "LEADERBOARD_ID_57";
			break;
		case 58:
			leaderBoardId = "LEADERBOARD_ID_58";
			break;
		}
		if (leaderBoardId.Length > 0) {
			// Submits the best score for the level, not this run's total.
			GooglePlayManager.Instance.SubmitScoreById (leaderBoardId, bestScore, string.Empty);
		}
		// levelScore is saved as one underscore-joined string, e.g. 120, empty and 85 become
		// 120_0_85; empty or null entries are also rewritten to "0" in GameData.
		string	strScore = string.Empty;
		for (int i = 0; i < GameData.getInstance().levelScore.Length; i++) {			
			if (gd.levelScore [i] == string.Empty || gd.levelScore [i] == null) {
				gd.levelScore [i] = "0";
			}
			strScore += gd.levelScore [i];
			if (i < gd.levelScore.Length - 1) {
				strScore += "_";
			}
		}
		PlayerPrefs.SetString ("levelscore", strScore);
	}

	void gameOver ()
	{
		// The summary background bounces down to world y 2 over one second; on completion stopAll
		// freezes game time.
		GameObject g = transform.Find ("_bg").gameObject;
		g.transform.DOMoveY (2.0f, 1.0f).SetEase (Ease.OutBounce).SetUpdate (true).SetUpdate (true).OnComplete
		(stopAll);		
		
		/* Star Spin*/		
		Transform starContainer = transform.Find ("_bg").Find ("starContainer");
		testar1 = starContainer.Find ("star1e").gameObject;
		testar2 = starContainer.Find ("star2e").gameObject;
		testar3 = starContainer.Find ("star3e").gameObject;
		star1 = starContainer.Find ("star1").gameObject;
		star2 = starContainer.Find ("star2").gameObject;
		star3 = starContainer.Find ("star3").gameObject;

		// Filled stars start at zero scale so the sequence can pop them up to full size.
		star1.transform.localScale = Vector3.zero;
		star2.transform.localScale = Vector3.zero;
		star3.transform.localScale = Vector3.zero;
		// Thresholds are strict: above 0.85 gives three stars, above 0.7 two, above 0.5 one,
		// otherwise none, so exactly 0.85 gives two.
		float ratio = GameData.getInstance ().life / GameData.getInstance ().maxLife;
		print (ratio + "ratdio" + GameData.getInstance ().life);
		if (GameData.getInstance ().isWin) {
			txtImageClear.SetActive (true);
			txtImageDefeat.SetActive (false);
			int stars = 0;
			
			// Appended tweens play one after another, 0.6 s each, on unscaled time so they keep
			// running after stopAll sets timeScale to 0.
			Sequence starSeq = DOTween.Sequence ();
			if (ratio > 0.85f) {
				starSeq.Append (star1.transform.DOScale (new Vector3 (1.0f, 1.0f, 1.0f), 0.6f).SetEase (Ease.OutBounce).SetUpdate (true));
				starSeq.Append (star2.transform.DOScale (new Vector3 (1.0f, 1.0f, 1.0f), 0.6f).SetEase (Ease.OutBounce).SetUpdate (true));
				starSeq.Append (star3.transform.DOScale (new Vector3 (1.0f, 1.0f, 1.0f), 0.6f).SetEase (Ease.OutBounce).SetUpdate (true));
				starSeq.SetUpdate (true);
				stars = 3;
			} else if (ratio > 0.7f) {
				starSeq.Append (star1.transform.DOScale (new Vector3 (1.0f, 1.0f, 1.0f), 0.6f).SetEase (Ease.OutBounce).SetUpdate (true));
				starSeq.Append (star2.transform.DOScale (new Vector3 (1.0f, 1.0f, 1.0f), 0.6f).SetEase (Ease.OutBounce).SetUpdate (true));
				star3.SetActive (false);
				stars = 2;
			} else if (ratio > 0.5f) {
				starSeq.Append (star1.transform.DOScale (new Vector3 (1.0f, 1.0f, 1.0f), 0.6f).SetEase (Ease.OutBounce).SetUpdate (true));
				star2.SetActive (false);
				star3.SetActive (false);
				stars = 1;
			} else {
				star1.SetActive (false);
				star2.SetActive (false);
				star3.SetActive (false);
				stars = 0;
			}
			starSeq.SetUpdate (true);
			starSeq.Play ();			
			// Experience and level are saved only on a win.
			GameData.getInstance ().cExp = GameData.getInstance ().levelExp;
			PlayerPrefs.SetInt ("cExp", (int)(GameData.getInstance ().cExp));
			PlayerPrefs.SetInt ("myLevel", GameData.getInstance ().myLevel);
			// The star count for this level is written on every win, replacing any earlier value.
			PlayerPrefs.SetInt ("ClearedLevelStar" + GameData.getInstance ().cLevel, stars);
			
			// Coins above 1000 become 1000 plus Random.Range(1, 200), an integer from 1 to 199, so
			// the award lands between 1001 and 1199.
			if (GameData.getInstance ().levelGold > 1000) {
				GameData.getInstance ().levelGold = 1000 + UnityEngine.Random.Range (1, 200);
			}
			GameData.getInstance ().gold = GameData.getInstance ().gold + GameData.getInstance ().levelGold;
			PlayerPrefs.SetInt ("gold", GameData.getInstance ().gold);
			// levelStars is saved in the same underscore-joined form as levelScore, with empty or
			// null entries turned into "0".
			GameData.getInstance ().levelStars [GameData.getInstance ().cLevel] = stars.ToString ();
			string	strStar = string.Empty;
			for (int i = 0; i < GameData.getInstance().levelStars.Length; i++) {			
				if (GameData.getInstance ().levelStars [i] == string.Empty || GameData.getInstance ().levelStars [i] == null) {
					GameData.getInstance ().levelStars [i] = "0";
				}
				strStar += GameData.getInstance ().levelStars [i];
				if (i < GameData.getInstance().levelStars.Length - 1) {
					strStar += "_";
				}
			}
			PlayerPrefs.SetString ("levelStars", strStar);

		} else {
			txtImageClear.SetActive (false);
			txtImageDefeat.SetActive (true);
			// A loss hides all three stars and records no stars, experience or gold.
			star1.SetActive (false);
			star2.SetActive (false);
			star3.SetActive (false);
		}
		// Runs after the gold has been added above, so its replay reduction takes the two thirds
		// back off the gold.
		refreshView ();
		// One flush covers the writes from gameOver and refreshView.
		PlayerPrefs.Save ();
	}
	void stopAll ()
	{
		// Freezes game time while the summary is shown; the fade started from OnClick restores it
		// before loading.
		Time.timeScale = 0;
	}
}
