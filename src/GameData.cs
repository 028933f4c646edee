using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Saved progress and the counters of the stage being played, shared by every scene. The first
/// getInstance loads the saved values.
/// </summary>
public class GameData {

	public static GameData instance;

	// Saved progress.
	public int gold;
	public int rune;
	public int myLevel = 1;
	public float cExp;
	public int levelPassed;
	public int nLevelReached = -1;
	public int nLevelReached2 = -1;		// -1 until TouchLevel reads it
	public string[] levelStars = new string[57];
	public string[] levelScore = new string[57];
	public int[,] upstates = new int[4, 3];		// skill levels, saved as "a_b_c#d_e_f#g_h_i#j_k_l"
	public int[,] needlevels = new int[4, 3];
	public int isSoundOn;		// 0 = on
	public int isSfxOn;			// 0 = on
	public List<string> reservArchives = new List<string> ();

	// The stage being played.
	public int cLevel;
	public int cMagic1;
	public int cMagic2;
	public int cMagic3;
	public int cArrowType = 1001;
	public bool isLock;
	public bool isEnd;
	public bool isWin;
	public bool isFail;
	public float life;
	public float maxLife;
	public float enemyHP;
	public float enemyMaxHP;
	public float levelExp;
	public int timeelaspe;
	public int nShoot;
	public int enemyKilled;
	public int levelGold;
	public int unitScore;
	public int otherScore;
	public int myStar;
	public string strPrevScene = string.Empty;
	public int nRescueArrowBonusLevel;
	public int nRescueHPBonusLevel;
	public int nRescueArmorBonusLevel;
	public int nRescueGuideBonusLevel;
	public float timeScale = 1;

	public static GameData getInstance () {
		if (instance == null) {
			instance = new GameData ();
			instance.init ();
		}
		return instance;
	}

	/// <summary>
	/// Reloads the saved values and clears the stage counters and flags.
	/// </summary>
	public void init () {
		gold = PlayerPrefs.GetInt ("gold", 0);
		rune = PlayerPrefs.GetInt ("rune", 0);
		myLevel = PlayerPrefs.GetInt ("myLevel", 1);
		cExp = PlayerPrefs.GetInt ("cExp", 0);
		levelPassed = PlayerPrefs.GetInt ("levelPassed", 0);
		nLevelReached = PlayerPrefs.GetInt (GlobalValue.levelReached, -1);
		isSoundOn = PlayerPrefs.GetInt ("sound", 0);
		isSfxOn = PlayerPrefs.GetInt ("sfx", 0);
		loadList (levelStars, "levelStars");
		loadList (levelScore, "levelscore");

		string[] rows = PlayerPrefs.GetString ("upstates", "0_0_0#0_0_0#0_0_0#0_0_0").Split ('#');
		for (int i = 0; i < 4 && i < rows.Length; i++) {
			string[] cols = rows [i].Split ('_');
			for (int j = 0; j < 3 && j < cols.Length; j++) {
				upstates [i, j] = int.Parse (cols [j]);
			}
		}

		reservArchives.Clear ();
		foreach (string id in PlayerPrefs.GetString ("reservArchives", string.Empty).Split ('#')) {
			if (id != string.Empty) {
				reservArchives.Add (id);
			}
		}

		isLock = isEnd = isWin = isFail = false;
		timeelaspe = nShoot = enemyKilled = levelGold = unitScore = otherScore = 0;
		levelExp = cExp;
		// Every stage starts on the plain arrow, as TouchScreen and LeftSection do.
		cArrowType = 1001;
	}

	/// <summary>
	/// Fills list from the "_"-joined saved string; missing or empty entries become "0".
	/// </summary>
	private void loadList (string[] list, string key) {
		string[] saved = PlayerPrefs.GetString (key, string.Empty).Split ('_');
		for (int i = 0; i < list.Length; i++) {
			list [i] = (i < saved.Length && saved [i] != string.Empty) ? saved [i] : "0";
		}
	}

	public void SaveUpdateStates () {
		string str = string.Empty;
		for (int i = 0; i < 4; i++) {
			for (int j = 0; j < 3; j++) {
				str += upstates [i, j];
				if (j < 2) str += "_";
			}
			if (i < 3) str += "#";
		}
		PlayerPrefs.SetString ("upstates", str);
	}

	/// <summary>
	/// Saves the achievement ids kept while offline, "#"-joined.
	/// </summary>
	public void SaveReservArchives () {
		PlayerPrefs.SetString ("reservArchives", string.Join ("#", reservArchives.ToArray ()));
	}
}
