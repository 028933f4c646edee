/*
 * An upgrade book for a 4-by-3 grid of skills whose levels are stored in GameData.upstates.
 * refresh walks bg/row/column children, showing either a lock or "Lv.n" capped at 10.
 * refreshDetail reads the selected icon's parent name and own name as a 1-based row and column and
 * turns them into a skill index from 1 to 12. It then looks up the current and next DefineSkill
 * rows for the price and the stat text. LevelUp checks gold against the next-level price, raises
 * the level, saves it, deducts and saves gold, and redraws. GameData.isLock is set in Start and
 * cleared only when the close tween finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class PanelUpgrade : MonoBehaviour {
	private Transform containerbg;
	public GameObject Detail;
	public Text txtGoldPrice;
	public Text txtUpgrade;
	public Text btnCloseTxt;
	public Text titleTxt;
	public Text txtName;
	public Text txtTip;
	public Text txtStat;

	public GameObject[] DetailIcons;
	public GameObject objCurIcon;

	public GameObject effect;
	public Transform checkMark;

	public GameObject panelNotEnoughCoin;
	public GameObject panelConfirmReset;

	/// <summary>
	/// 1-based row and column of the icon last shown in detail; refreshDetail sets them from names,
	/// and btnConfirm subtracts 1 to index upstates.
	/// </summary>
	int cRow;
	int cCol;
	GameObject cItem;

	/// <summary>
	/// The price shown in the detail view; LevelUp computes its own price instead of reading this.
	/// </summary>
	int cNeedGold;

	// Use this for initialization
	void Start () {
		GameData.getInstance().isLock = true;

		btnCloseTxt.text = Localization.Instance.GetString ("btnClose");
		titleTxt.text = Localization.Instance.GetString ("magicbookTitle");

		refresh ();
		// objCurIcon must already be assigned, because refreshDetail parses its name and its
		// parent's name.
		refreshDetail (objCurIcon);
	}

	public void refresh(){
		// Looking up containerbg here means refresh does not depend on Start, e.g. when PanelReset
		// sends "refresh".
		this.containerbg = transform.Find("bg");

		for(int i =0; i<4; i++) {
			for(int j=0; j<3; j++) {
				// Expects bg/"1".."4"/"1".."3"; a missing child yields null and the next Find
				// throws.
				Transform g = containerbg.Find((i+1).ToString()).Find((j+1).ToString());
				Transform img = g.Find("iconframe/icon");

				// 技能显示灰色
				Transform trLock = g.FindChild("lock");
				Transform trLevel = g.Find ("level");

				int level = GameData.getInstance().upstates[i,j];
				// Levels above 10 display as 10; 0 or below shows the lock and a blank level
				// label.
				if(level>10) level=10;

				if(level<=0) {
					// The lock and level children are optional and are skipped when absent.
					if(trLock!=null) trLock.gameObject.SetActive(true);
					if(trLevel!=null) trLevel.GetComponentInChildren<Text>().text = " ";
				} else {
					if(trLock!=null) trLock.gameObject.SetActive(false);
					if(trLevel!=null) trLevel.GetComponentInChildren<Text>().text = "Lv."+level;
				}
			}
		}
	}

	public void OnClick(GameObject g)
	{
		GameObject fade = GameObject.Find("PanelFade");
		switch(g.name)
		{
			case "btnClose":
				TDGameManager.getInstance().playSfx("menuclose");
				transform.Find("bg").DOMoveY(15f,1f, false).OnComplete(disableUpgradePanel);
				TDGameManager.getInstance().hideBanner(true);
				break;
			case "btnConfirm":
				TDGameManager.getInstance().playSfx("usecoin");
				// Sets the selected skill to level 1 without changing gold.
				GameData.getInstance().upstates[cRow-1, cCol-1] = 1;
				string str=string.Empty;
				// Serialized row by row, e.g. all zeros except [0,1]=1 gives
				// "0_1_0#0_0_0#0_0_0#0_0_0", the format PanelReset also writes.
				for(int i=0;i<4;i++) {
					for(int j=0; j<3; j++) {
						str += GameData.getInstance().upstates[i,j];
						if(j<2) str += "_";
					}
					if(i<3) str += "#";
				}
				Debug.Log("SaveUpstates = "+str);
				PlayerPrefs.SetString("upstates", str);
				
				refresh();
				refreshDetail(cItem);
				break;
			case "btnReset":
				MusicManager.instance.PlaySFX("Click");
				panelConfirmReset.SetActive(true);
				break;
			case "btnUpgrade":
				// Upgrades the last touched icon, not the clicked button.
				LevelUp(objCurIcon);
			break;
		}
	}


	public void OnTouchIcon(GameObject g)
	{
		TDGameManager.getInstance().playSfx("click");
		refreshDetail(g);
		objCurIcon = g;
		// The check mark snaps to the icon's world position, then shifts by (16, 21) in local
		// units.
		checkMark.position = g.transform.position;
		checkMark.localPosition += new Vector3(16, 21, 0);

		if(cRow == 1)
		{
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
			}
		}
		else if(cRow == 2)
		{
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
			}
		}
		else if(cRow == 3)
		{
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
			}
		}
		else if(cRow == 4)
		{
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
			}
		}
	}

	void disableUpgradePanel(){
		gameObject.SetActive(false);
		// Input stays locked until the slide-out tween completes.
		GameData.getInstance().isLock = false;
	}

	private void refreshDetail(GameObject g){
		cItem = g;
		// Both names must be integers, or int.Parse throws.
		cRow = int.Parse(g.transform.parent.name);
		cCol = int.Parse(g.name);

		// Row-major, 1-based: row 2, column 3 gives 3+2+1 = 6.
		int skillIndex = (cRow-1)*3 + (cCol-1) +1;

		int curLevel = GameData.instance.upstates[cRow-1,cCol-1];

		DefineSkill curSkill = null;
		DefineSkill nextSkill = null;

		// Level 0 uses the level-1 row for both, so the price is the opening cost. Levels 1 to 9
		// price the next level, e.g. level 3 reads defineSkills[4]. Level 10 and above use row 10
		// for both.
		if(curLevel == 0)
		{
			curSkill = Singleton<DBTableManager>.Instance.defineSkills[1];
			nextSkill = Singleton<DBTableManager>.Instance.defineSkills[1];
		}
		else if(curLevel<10)
		{
			curSkill = Singleton<DBTableManager>.Instance.defineSkills[curLevel];
			nextSkill = Singleton<DBTableManager>.Instance.defineSkills[curLevel+1];
		}
		else
		{
			curSkill = Singleton<DBTableManager>.Instance.defineSkills[10];
			nextSkill = Singleton<DBTableManager>.Instance.defineSkills[10];
		}

		// Each skill index reads its own price column from the next-level row.
		switch (skillIndex) {
			case 1:
				cNeedGold = nextSkill.nRescueForcePrice;
				break;
			case 2:
				cNeedGold = nextSkill.nAttackPowerPrice;
				break;
			case 3:
				cNeedGold = nextSkill.nAttackSpeedPrice;

				break;
			case 4:
				cNeedGold = nextSkill.nIceArrowPrice;
				break;
			case 5:
				cNeedGold = nextSkill.nLightingArrowPrice;

				break;
			case 6:
				cNeedGold = nextSkill.nFireArrowPrice;

				break;
			case 7:
				cNeedGold = nextSkill.nSkillCoolTimePrice;

				break;
			case 8:
				cNeedGold = nextSkill.nExpBonusPrice;

				break;
			case 9:
				cNeedGold = nextSkill.nGoldBonusPrice;

				break;
			case 10:
				cNeedGold = nextSkill.nIceMagicPrice;

				break;
			case 11:
				cNeedGold = nextSkill.nFireMagicPrice;

				break;
			case 12:
				cNeedGold = nextSkill.nLightingMagicPrice;

				break;	
		}

		Transform img = g.transform.FindChild("iconframe/icon");
		Image iconImage = img.GetComponent<Image>();
		
		foreach (var item in DetailIcons) {
			item.SetActive(false);
		}
		// DetailIcons needs at least 12 entries; only the selected skill's icon stays visible.
		DetailIcons[skillIndex-1].SetActive(true);

		if(txtUpgrade!=null) {
			
			// The button reads Open at level 0, Level Up at levels 1 to 9, and Level Max with
			// price "0" at 10 or above.
			if(curLevel<=0) {
				if(txtGoldPrice!=null) txtGoldPrice.text = cNeedGold.ToString();
				txtUpgrade.text = "Open";
			}
			else if(curLevel<10) {
				if(txtGoldPrice!=null) txtGoldPrice.text = cNeedGold.ToString();
				txtUpgrade.text = "Level Up";
			} else {
				if(txtGoldPrice!=null) txtGoldPrice.text = "0";
				txtUpgrade.text = "Level Max";
			}
		}

		// Descriptions are keyed by the same 1-based skill index.
		DefineSkillDescript ds = Singleton<DBTableManager>.Instance.defineSkillDescript[skillIndex];
		txtName.text = ds.strSkillName;
		txtTip.text = ds.strSkillTip;
		string str = ds.strSkillStat;


		switch (skillIndex) {
			case 1:
				str=str.Replace("{0}", curSkill.nRescueForceValue.ToString());
				break;
			case 2:
				str=str.Replace("{0}", curSkill.nAttackPowerValue.ToString());
				break;
			case 3:
				str=str.Replace("{0}", (curSkill.fAttackSpeedValue).ToString("0.##"));
				break;
			case 4:
				// Percent is value*100+1, truncated, then floored to a multiple of 5. For example,
				// 0.1499999 gives 15.99, which becomes 15 and stays 15, so the +1 absorbs float
				// error below a whole step.
				str=str.Replace("{0}", "+" + (((int)(curSkill.fIceArrowValue*100 + 1)/5)*5).ToString() + "%");
				break;
			case 5:
				str=str.Replace("{0}", "+" + (((int)(curSkill.fLightingArrowValue*100 + 1)/5)*5).ToString() + "%");
				break;
			case 6:
				str=str.Replace("{0}", "+" + (((int)(curSkill.fFireArrowValue*100 + 1)/5)*5).ToString() + "%");
				break;
			case 7:
				// Cool time uses a minus sign because the value is shown as a reduction.
				str=str.Replace("{0}", "-" + (((int)(curSkill.fSkillCoolTimeValue*100 + 1)/5)*5).ToString() + "%");
				break;
			case 8:
				str=str.Replace("{0}", "+" + (((int)(curSkill.fExpBonusValue*100 + 1)/5)*5).ToString() + "%");
				break;
			case 9:
				str=str.Replace("{0}", "+" + (((int)(curSkill.fGoldBonusValue*100 + 1)/5)*5).ToString() + "%");
				break;
			case 10:
				// Turns the literal two-backslash-n sequence in the table text into a real line
				// break.
				str=str.Replace("\\\\n", "\n");
				str=str.Replace("{0}", curSkill.nIceMagicDamage.ToString());
				str=str.Replace("{1}", curSkill.nIceMagicTime.ToString());
				break;
			case 11:
				str=str.Replace("\\\\n", "\n");
				str=str.Replace("{0}", curSkill.nFireMagicDamage.ToString());
				str=str.Replace("{1}", curSkill.nFireMagicRadius.ToString());
				break;
			case 12:
				str=str.Replace("\\\\n", "\n");
				str=str.Replace("{0}", curSkill.nLightingMagicDamage.ToString());
				str=str.Replace("{1}", curSkill.nLightingMagicRadius.ToString());
				break;
		}
		txtStat.text = str;
	}

	public void LevelUp(GameObject g)
	{
		if (g==null) {
			Debug.Log ("LevelUp button null!!!");
			return;
		}
		int column = int.Parse(g.name)-1;
		int row = int.Parse(g.transform.parent.name)-1;
		// Same 1-based row-major number as skillIndex in refreshDetail.
		int skillIndex = row*3+column+1;
		int curlevel = GameData.instance.upstates [row, column];
		// Treated as level 10 above 10, which matches refresh's display cap.
		if(curlevel>10) curlevel=10;
		
		int moneyOwn = GameData.getInstance().gold;

		int price=0;
		DefineSkill nextSkill = null;
		// At max level, row 10 is read but price stays 0 because the method returns just below.
		if(curlevel<10) {
			nextSkill = Singleton<DBTableManager>.Instance.defineSkills[curlevel+1];
		} else {
			nextSkill = Singleton<DBTableManager>.Instance.defineSkills[10];
		}

		if(curlevel<10) {
			switch (skillIndex) {
			case 1:
				price = nextSkill.nRescueForcePrice;
				break;
			case 2:
				price = nextSkill.nAttackPowerPrice;
				break;
			case 3:
				price = nextSkill.nAttackSpeedPrice;
				
				break;
			case 4:
				price = nextSkill.nIceArrowPrice;
				break;
			case 5:
				price = nextSkill.nLightingArrowPrice;
				
				break;
			case 6:
				price = nextSkill.nFireArrowPrice;
				
				break;
			case 7:
				price = nextSkill.nSkillCoolTimePrice;
				
				break;
			case 8:
				price = nextSkill.nExpBonusPrice;
				
				break;
			case 9:
				price = nextSkill.nGoldBonusPrice;
				
				break;
			case 10:
				price = nextSkill.nIceMagicPrice;
				
				break;
			case 11:
				price = nextSkill.nFireMagicPrice;
				
				break;
			case 12:
				price = nextSkill.nLightingMagicPrice;
				
				break;		
			}
		}
		
		
		// A maxed skill only plays a click.
		if(curlevel>=10) {
			MusicManager.instance.PlaySFX("Click");
			return;
		}
		
		// For example, 90 gold against a price of 100 opens the not-enough-coin panel and changes
		// nothing.
		if(moneyOwn < price)
		{
			MusicManager.instance.PlaySFX("Click");
			panelNotEnoughCoin.SetActive(true);
		}
		else {
			MusicManager.instance.PlaySFX("levelup");
			if(effect!=null) {
				GameObject e = GameObject.Instantiate(effect);
				e.transform.position = g.transform.position;
				
				// The spawned effect is removed after one second.
				Destroy(e,1);
			}

			curlevel++;
			
			GameData.getInstance().upstates[row,column] = curlevel;
			
			// Called after the new level is written into upstates, so the save sees it.
			GameData.getInstance().SaveUpdateStates();

			GameData.getInstance().gold -= price;
			PlayerPrefs.SetInt("gold", GameData.getInstance().gold);
			// Redraws the detail view first, then the grid, so the price and stats reflect the new
			// level.
			refreshDetail(g);
			refresh();
		}
		
	}
}
