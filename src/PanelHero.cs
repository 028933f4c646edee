/*
 * Shows a grid of 4 rows by 3 columns of heroes whose levels are saved in PlayerPrefs as
 * "Hero{n}_Level", with n = row*3+col+1, next to a detail area with the chosen hero's attack, HP,
 * move, name and level-up price. Every method finds a hero from its grid cell: the cell is named
 * by its 1-based column and its parent by its 1-based row. Touching an icon sets objCurHero, which
 * the level-up button then uses. LevelUp spends rune, saves the new level and redraws the detail,
 * stats and grid. The panel sets GameData.isLock when it opens and clears it after the closing
 * tween.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PanelHero : MonoBehaviour
{
	/// <summary>
	/// 英雄详情
	/// </summary>
	public Transform	containerbg;
	public GameObject	Detail;
	public GameObject   btnConfirm;
	public Text			txtAttNum;
	public Text			txtHPNum;
	public Text			txtMoveNum;
	public Text			btnLevelupTxt;
	public Text			btnLevelupPriceTxt;
	public Text			btnCloseTxt;
	public Text			titleTxt;
	public Text			txtHeroName;
	public Image		DetailIcon;
	/// <summary>
	/// Hero cell chosen last; when it is null, refreshDetail falls back to hero 1.
	/// </summary>
	public GameObject	objCurHero;
	public GameObject	effect;
	public Transform    checkMark;
	public GameObject	panelNotEnoughCoin;
	public GameObject	panelConfirmReset;

	/// <summary>
	/// 1-based row and column of the hero last passed to refreshDetail, used to index GameData's
	/// upstates and needlevels arrays.
	/// </summary>
	private int			cRow;
	private int			cCol;
	private GameObject	cItem;
	private int			cNeedLevel;

	protected void Start()
	{
		// Stays set while the panel is open; disableUpgradePanel clears it.
		GameData.getInstance().isLock = true;
		btnConfirm.GetComponentInChildren<Text>().text = Localization.Instance.GetString("btnConfirm");
		btnLevelupTxt.text = "Levelup";
		btnLevelupPriceTxt.text = "1000";
		btnCloseTxt.text = Localization.Instance.GetString("btnClose");
		titleTxt.text = Localization.Instance.GetString("heroTitle");
		refresh();
		// Stats start on hero 1, while the detail area uses objCurHero.
		refreshStat(1);
		refreshDetail(objCurHero);
	}

	public void refresh()
	{
		for (int row = 0; row < 4; row++) {
			for(int col = 0; col < 3; col++) {
				// containerbg holds rows named "1" to "4", each holding cells named "1" to "3".
				Transform item	   = containerbg.Find((row+1).ToString()).Find((col+1).ToString());
				Transform icon	   = item.FindChild("icon");
				Transform lockicon = item.FindChild("lock");
				Text  levelText = item.FindChild("nstar/Text").GetComponent<Text>();
				// A missing key reads as 0, which means locked; stored values above 10 are shown
				// as 10.
				int   level = PlayerPrefs.GetInt("Hero"+(row*3+col+1).ToString()+"_Level", 0);

				if (level > 10) {
					level = 10;
				}
				
				// A locked hero shows its lock icon and a blank level label.
				if (level <= 0) {
					if(lockicon != null) {
						lockicon.gameObject.SetActive(true);
					}
					if (levelText != null) {
						levelText.GetComponentInChildren<Text>().text = string.Empty;
					}

				}else{
					if(lockicon != null) {
						lockicon.gameObject.SetActive(false);
					}
					if (levelText != null) {
					    levelText.GetComponentInChildren<Text>().text = "LV." + level;
					}
				}
			}
		}
		refreshCoinStar();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void OnClick(GameObject g)
	{
		GameObject panelFade = GameObject.Find("PanelFade");
		switch(g.name)
		{
		case "btnClose":
			MusicManager.instance.PlaySFX("Click");
			// Slides the panel's bg to y 15 over one second; SetUpdate(true) runs the tween on
			// unscaled time, and the panel is disabled only when the tween ends.
			base.transform.Find ("bg").DOMoveY(15, 1).SetUpdate (true).OnComplete(disableUpgradePanel);
			TDGameManager.getInstance().hideBanner(true);
			break;
		case "btnConfirm":
			MusicManager.instance.PlaySFX("Click");
			// Marks the current hero as confirmed, then saves all of upstates as one string with
			// columns joined by "_" and rows by "#", e.g. "1_0_0#0_0_0#0_0_0#0_0_0" after
			// confirming hero 1.
			GameData.getInstance().upstates[cRow-1, cCol-1] = 1;
			string upstates = string.Empty;
			for(int row = 0; row < 4; row++) {
				for(int col = 0; col < 3; col++) {
					upstates += GameData.getInstance().upstates[row, col];
					if(col < 2) {
						upstates += "_";
					}
				}
				if(row < 3) {
					upstates += "#";
				}
			}
			Debug.Log ("SaveUpstates = 0_0_0#0_0_0#0_0_0#0_0_0");
			PlayerPrefs.SetString("upstates", upstates);
			refresh();
			refreshDetail(cItem);
			break;
		case "btnReset":
			MusicManager.instance.PlaySFX("Click");
			panelConfirmReset.SetActive(true);
			Debug.Log("Reset state");
			break;
		case "btnLevelUp":
			LevelUp(objCurHero);
			Debug.Log ("LevelUp");
			break;
		default:
			break;
		}
	}

	public void LevelUp(GameObject g)
	{
		if (g == null) {
			Debug.Log ("LevelUp button null!!!");
			return;
		}
		// Example: cell "2" under row "3" gives col 1, row 2, nID 8.
		int col	 = (int.Parse (g.name) - 1);
		int row  = (int.Parse (g.transform.parent.name) - 1);
		int nID = row * 3 + col + 1;
		int level = PlayerPrefs.GetInt("Hero" + nID + "_Level", 0);

		
		if (level > 10) {
			level = 10;
		}
		int coin = GameData.getInstance ().rune;
		int price = 0;
		// The price comes from the upgrade row for the next level and column nID-1, e.g. level 0
		// reads row 1 and level 3 reads row 4; at level 10 row 10 is read but the price is not
		// used.
		if (level < 10) {
			price = Singleton<DBTableManager>.Instance.defineSurppoterUpgrades [level + 1] [nID - 1].nLevelupPrice;
		} else {
			price = Singleton<DBTableManager>.Instance.defineSurppoterUpgrades [10] [nID - 1].nLevelupPrice;
		}
		
		// At max level only a click sound plays, and nothing is spent.
		if(level >= 10) {
			MusicManager.instance.PlaySFX("Click");
			return;
		} else 
		if(coin < price){
			panelNotEnoughCoin.SetActive(true);
			MusicManager.instance.PlaySFX("Click");
		} else {
			MusicManager.instance.PlaySFX("levelup");

			if (effect != null) {
				// The effect copy is parented to this panel, placed on the hero's cell, and
				// destroyed after 3 seconds.
				GameObject newobj = Instantiate (effect, base.transform);
				newobj.transform.position = g.transform.position;
				ParticleEmitter	topParticleEmitter = newobj.transform.GetChild(1).GetComponent<ParticleEmitter>();
				DestroyObject(newobj, 3);
			}

		    // The new level and the reduced rune are both written to PlayerPrefs before the views
		    // are redrawn.
		    level++;
		    PlayerPrefs.SetInt("Hero" + nID + "_Level", level);
		    GameData.getInstance().rune -= price;
		    PlayerPrefs.SetInt("rune", GameData.getInstance().rune);
			refreshDetail (g);
			refreshStat(nID);
			refresh ();
		}
	}

	public void OnTouchIcon(GameObject g)
	{
		MusicManager.instance.PlaySFX("Click");
		refreshDetail(g);
		// The check mark is moved onto the icon, then offset by (16, 21) in local space.
		checkMark.position = g.transform.position;
		checkMark.localPosition += new Vector3(16F, 21F, 0F);
		int col	 = (int.Parse (g.name) - 1);
		int row  = (int.Parse (g.transform.parent.name) - 1);

		refreshStat (row*3+col+1);
		// Stored so a later btnLevelUp click levels this hero.
		objCurHero = g;

		if(cRow == 1) {
			switch(cCol)
			{
			case 1:
				break;
			case 2:
				break;
			case 3:
				break;
			case 4:
				break;
			default:
				break;
			}
		}
		else if(cRow == 2) {
			switch(cCol)
			{
			case 1:
				break;
			case 2:
				break;
			case 3:
				break;
			case 4:
				break;
			default:
				break;
			}
		}
		else if(cRow == 3) {
			switch(cCol)
			{
			case 1:
				break;
			case 2:
				break;
			case 3:
				break;
			case 4:
				break;
			default:
				break;
			}
		}
		else if(cRow == 4) {
			switch(cCol)
			{
			case 1:
				break;
			case 2:
				break;
			case 3:
				break;
			case 4:
				break;
			default:
				break;
			}
		}
	}

	private void disableUpgradePanel()
	{
		this.gameObject.SetActive(false);
		GameData.getInstance().isLock = false;
	}

	/// <summary>
	/// Finds the key of the entry at position _nIndex-1 in defineSurppoters' enumeration order; if
	/// there are fewer entries, id stays 0.
	/// </summary>
	private void refreshStat(int _nIndex)
	{
		int id = 0;
		int count = 0;
		foreach(KeyValuePair<int, DefineSurppoter> pair in Singleton<DBTableManager>.Instance.defineSurppoters) {
			if(count == _nIndex-1) {
				id = pair.Key;
				break;
			}
			count++;
		}
		// The default here is 1 rather than 0, so a hero with no stored level shows level-1 stats.
		int prefsLevel = PlayerPrefs.GetInt("Hero"+_nIndex+"_Level", 1);

		if (prefsLevel > 10) {
			prefsLevel = 10;
		}

		DefineSurppoter hero = Singleton<DBTableManager>.Instance.defineSurppoters[id];
		DefineSurppoterUpgrade heroLevel = Singleton<DBTableManager>.Instance.defineSurppoterUpgrades[prefsLevel][_nIndex-1];
		int ntempAttack = heroLevel.nAttack;
		int ntempHP = heroLevel.nHP;

		txtAttNum.text  = ntempAttack.ToString();
		txtHPNum.text   = ntempHP.ToString();
		// The move value is scaled by 1000, raised by 1, truncated, then rounded down to a
		// multiple of 10: fMove 0.25 gives 251 and then 250, and 0.0999 gives 100.9, 100 and 100;
		// the +1 absorbs float error just below a whole number.
		int nMove = (int)(heroLevel.fMove*1000 + 1) / 10 * 10;
		txtMoveNum.text = nMove.ToString();
	}

	private void refreshCoinStar()
	{
	}

	private void refreshDetail(GameObject g)
	{
		// With no cell, the detail shows row 1, column 1.
		if(g == null) {
			cRow = 1;
			cCol = 1;
		}
		else {
			cRow = int.Parse(g.transform.parent.name);
			cCol = int.Parse(g.name);
		}
		cNeedLevel = GameData.getInstance().needlevels[cRow-1, cCol-1];
		if (g != null) {
			Transform icon = g.transform.FindChild("icon");
			if(icon != null) {
				Image imgicon = icon.GetComponent<Image>();
				DetailIcon.sprite = imgicon.sprite;
				// The cell's icon sprite is copied and shown at 120 by 120.
				DetailIcon.rectTransform.sizeDelta = new Vector2(120, 120);
			}
		}
		if(btnLevelupTxt != null) {
			int level = 0;
			if(g != null) {
				int col	 = (int.Parse (g.name) - 1);
				int row  = (int.Parse (g.transform.parent.name) - 1);
				level = PlayerPrefs.GetInt ("Hero"+(row*3+col+1).ToString()+"_Level", 0);
			} else {
				level = PlayerPrefs.GetInt ("Hero1_Level", 0);
			}
			if (level > 10) {
				level = 10;
			}
			// Level 10 shows "Level Max", 0 shows "Open", and any other level shows "Level Up".
			if (level >= 10) {
				btnLevelupTxt.text = "Level Max";
			} else if (level <= 0) {
				btnLevelupTxt.text = "Open";
			} else {
				btnLevelupTxt.text = "Level Up";
			}
		}

		if (btnLevelupPriceTxt != null) {

			// With no cell, row and col stay 0, so nID is 1.
			int col	 = 0;
			int row  = 0;
			if (g != null) {
				col	 = (int.Parse (g.name) - 1);
				row  = (int.Parse (g.transform.parent.name) - 1);
			}
			int nID = row * 3 + col + 1;
			int level = PlayerPrefs.GetInt("Hero" + nID + "_Level", 0);
			// This level is not clamped: 0 shows the level-1 price, 1 to 9 show the next level's
			// price, and 10 or more show "0".
			if(level < 10) {
				if(level <= 0) {
					btnLevelupPriceTxt.text = Singleton<DBTableManager>.Instance.defineSurppoterUpgrades[1][nID-1].nLevelupPrice.ToString();
				}
				else {
					btnLevelupPriceTxt.text = Singleton<DBTableManager>.Instance.defineSurppoterUpgrades[level+1][nID-1].nLevelupPrice.ToString();
				}
			}
			else {
				btnLevelupPriceTxt.text = "0";
			}

			// Names are looked up by the 1-based nID, while upgrade rows use nID-1.
			txtHeroName.text = Singleton<DBTableManager>.Instance.defineHeroNames[nID];
		}

		if(GameData.getInstance().upstates[cRow-1, cCol-1] == 1) {
			btnConfirm.SetActive(false);
		}
		else {
			btnConfirm.SetActive(false);
		}
	}
}
