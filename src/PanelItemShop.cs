/*
 * Runs the pre-fight shop where the player picks levels for four rescue bonuses held in GameData
 * (arrow, HP, armor and guide), sees each one's description and price, and pays the total in gold
 * with OK. Start slides the panel in, sets all four levels to 0 and shows each row's level-1 text
 * faded. OnClick cycles a row's level with wrap-around, redraws that row and recomputes the total
 * through getReduceGold. btnOK spends the gold, sets the game state to Playing and stores the
 * arrow bonus in PlayerPrefs "extendArrow2", or opens panelBuy when gold is short. After the
 * closing tween, disablePanel restores GameData.timeScale and clears isLock.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
/// <summary>
/// 商店界面脚本
/// </summary>
public class PanelItemShop : MonoBehaviour
{
	public Text txtCoin;
	public GameObject panelNotEnoughCoin;
	public GameObject panelBuy;
	
	public Text strenTitle;
	
	public Text stren0;
	public Text strenCoin0;
	
	public Text stren1;
	public Text strenCoin1;
	
	public Text stren2;
	public Text strenCoin2;
	
	public Text stren3;
	public Text strenCoin3;
	
	void Start()
	{
		// Moves bg to y 1 over 0.8 seconds with an OutBack ease; SetUpdate(true) lets it run on
		// unscaled time.
		base.transform.Find("bg").DOMoveY(1, 0.8F).SetUpdate(true).SetEase(Ease.OutBack);
		
		TDGameManager.getInstance().playSfx("menuup");
		
		strenTitle.text = Localization.Instance.GetString("strenTitle");
		
		Dictionary<int, DefineRescueSkillDescript> descripts = Singleton<DBTableManager>.Instance.defineRescueSkillDescripts;
		Dictionary<int, DefineRescueSkill> skills = Singleton<DBTableManager>.Instance.defineRescueSkills;
		
		int nLevel0, nLevel1, nLevel2, nLevel3;
		// Each chained assignment stores 0 in GameData and in the local, so each row below opens
		// in its else branch.
		nLevel0 = GameData.getInstance().nRescueArrowBonusLevel = 0;
		nLevel1 = GameData.getInstance().nRescueHPBonusLevel = 0;
		nLevel2 = GameData.getInstance().nRescueArmorBonusLevel = 0;
		nLevel3 = GameData.getInstance().nRescueGuideBonusLevel = 0;
		
		// Cleared so no arrow bonus carries into play unless OK pays for it.
		PlayerPrefs.SetInt("extendArrow2", 0);
		
		// A positive level is capped at 5 (1 for guide) and shows its own row; otherwise the
		// level-1 row is shown at alpha 0.1.
		if(nLevel0 > 0) {
			if(nLevel0 > 5)
				nLevel0 = 5;
			stren0.text = descripts[1].strDescript.Replace("{0}", skills[nLevel0].nArrowBonusValue.ToString());
			strenCoin0.text = skills[nLevel0].nArrowBonusPrice.ToString() + " Gold";
		}
		else {
			stren0.text = descripts[1].strDescript.Replace("{0}", skills[nLevel0+1].nArrowBonusValue.ToString());
			strenCoin0.text = skills[nLevel0+1].nArrowBonusPrice.ToString() + " Gold";
			
			Color c = stren0.color;
			stren0.color = new Color(c.r, c.g, c.b, 0.1f);
			c = strenCoin0.color;
			strenCoin0.color = new Color(c.r, c.g, c.b, 0.1f);
		}
		
		if(nLevel1 > 0) {
			if(nLevel1 > 5)
				nLevel1 = 5;
			// HP and armor values are fractions shown as negative percents, e.g. 0.2 becomes
			// "-20%".
			stren1.text = descripts[2].strDescript.Replace("{0}", "-" + (skills[nLevel1].fHPBonusValue * 100).ToString() + "%");
			strenCoin1.text = skills[nLevel1].nHPBonusPrice.ToString() + " Gold";
		}
		else {
			stren1.text = descripts[2].strDescript.Replace("{0}", "-" + (skills[nLevel1+1].fHPBonusValue * 100).ToString() + "%");
			strenCoin1.text = skills[nLevel1+1].nHPBonusPrice.ToString() + " Gold";
			
			Color c = stren1.color;
			stren1.color = new Color(c.r, c.g, c.b, 0.1f);
			c = strenCoin1.color;
			strenCoin1.color = new Color(c.r, c.g, c.b, 0.1f);
		}
		
		if(nLevel2 > 0) {
			if(nLevel2 > 5)
				nLevel2 = 5;
			stren2.text = descripts[3].strDescript.Replace("{0}", "-" + (skills[nLevel2].fArmorValue * 100).ToString() + "%");
			strenCoin2.text = skills[nLevel2].nArmorPrice.ToString() + " Gold";
		}
		else {
			stren2.text = descripts[3].strDescript.Replace("{0}", "-" + (skills[nLevel2+1].fArmorValue * 100).ToString() + "%");
			strenCoin2.text = skills[nLevel2+1].nArmorPrice.ToString() + " Gold";
			
			Color c = stren2.color;
			stren2.color = new Color(c.r, c.g, c.b, 0.1f);
			c = strenCoin2.color;
			strenCoin2.color = new Color(c.r, c.g, c.b, 0.1f);
		}
		
		if(nLevel3 > 0) {
			if(nLevel3 > 1)
				nLevel3 = 1;
			stren3.text = descripts[4].strDescript.Replace("{0}", "On");
			strenCoin3.text = skills[nLevel3].nGuidePrice.ToString() + " Gold";
		}
		else {
			stren3.text = descripts[4].strDescript.Replace("{0}", "Off");
			strenCoin3.text = skills[nLevel3+1].nGuidePrice.ToString() + " Gold";
			
			Color c = stren3.color;
			stren3.color = new Color(c.r, c.g, c.b, 0.1f);
			c = strenCoin3.color;
			strenCoin3.color = new Color(c.r, c.g, c.b, 0.1f);
		}
		
		base.transform.Find("bg").Find("btnOK").GetComponentInChildren<Text>().text = Localization.Instance.GetString("fight");
		
		txtCoin.text = getReduceGold().ToString();
		
		TDGameManager.getInstance().hideBanner(false);
	}
	
	// Update is called once per frame
	void Update () {}
	
	public void OnClick(GameObject g)
	{
		int nIndex = 0;
		DefineRescueSkill skill;
		string strValue = "";
		
		// Rows are named selbg0 to selbg3 and are the button's grandparent; btnPlus and btnMinus
		// step the level.
		switch(g.transform.parent.parent.name)
		{
		case "selbg0":
			nIndex = GameData.getInstance().nRescueArrowBonusLevel;
			// A stored level outside 0 to 5 is reset first; plus from 5 wraps to 0 and minus from
			// 0 wraps to 5.
			if(nIndex > 5)  nIndex = 0;
			if(nIndex < 0)  nIndex = 5;
			if(g.name == "btnPlus") {
				nIndex ++;
				if(nIndex > 5)
					nIndex = 0;
			} else if(g.name == "btnMinus") {
				nIndex --;
				if(nIndex < 0)
					nIndex = 5;
			}
			
			// getSkill maps level 0 to row 1, so level 0 shows level-1 text, which setTextAlpha
			// then fades.
			skill = getSkill(nIndex);
			strValue = skill.nArrowBonusValue.ToString();
			stren0.text = getDescription(1, strValue);
			strenCoin0.text = skill.nArrowBonusPrice.ToString() + " Gold";
			setTextAlpha(stren0, strenCoin0, nIndex);
			TDGameManager.getInstance().playSfx("usecoin");
			
			// Only the choice is stored here; gold is spent on OK.
			GameData.getInstance().nRescueArrowBonusLevel = nIndex;
			break;
		case "selbg1":
			nIndex = GameData.getInstance().nRescueHPBonusLevel;
			if(nIndex > 5)  nIndex = 0;
			if(nIndex < 0)  nIndex = 5;
			if(g.name == "btnPlus") {
				nIndex ++;
				if(nIndex > 5)
					nIndex = 0;
			} else if(g.name == "btnMinus") {
				nIndex --;
				if(nIndex < 0)
					nIndex = 5;
			}
			
			skill = getSkill(nIndex);
			strValue = "-" + (skill.fHPBonusValue * 100).ToString() + "%";
			stren1.text = getDescription(2, strValue);
			strenCoin1.text = skill.nHPBonusPrice.ToString() + " Gold";
			setTextAlpha(stren1, strenCoin1, nIndex);
			TDGameManager.getInstance().playSfx("usecoin");
			
			GameData.getInstance().nRescueHPBonusLevel = nIndex;
			break;
		case "selbg2":
			nIndex = GameData.getInstance().nRescueArmorBonusLevel;
			if(nIndex > 5)  nIndex = 0;
			if(nIndex < 0)  nIndex = 5;
			if(g.name == "btnPlus") {
				nIndex ++;
				if(nIndex > 5)
					nIndex = 0;
			} else if(g.name == "btnMinus") {
				nIndex --;
				if(nIndex < 0)
					nIndex = 5;
			}
			
			skill = getSkill(nIndex);
			strValue = "-" + (skill.fArmorValue * 100).ToString() + "%";
			stren2.text = getDescription(3, strValue);
			strenCoin2.text = skill.nArmorPrice.ToString() + " Gold";
			setTextAlpha(stren2, strenCoin2, nIndex);
			TDGameManager.getInstance().playSfx("usecoin");
			
			GameData.getInstance().nRescueArmorBonusLevel = nIndex;
			break;
		case "selbg3":
			nIndex = GameData.getInstance().nRescueGuideBonusLevel;
			// Guide has only levels 0 and 1, and any button in its row flips between them.
			if(nIndex > 1)  nIndex = 0;
			nIndex ++;
			if(nIndex > 1)
				nIndex = 0;

			skill = getSkill(nIndex);
			strValue = "Off";
			if(nIndex >= 1)
				strValue = "On";
			stren3.text = getDescription(4, strValue);
			strenCoin3.text = skill.nGuidePrice.ToString() + " Gold";
			setTextAlpha(stren3, strenCoin3, nIndex);
			TDGameManager.getInstance().playSfx("usecoin");
			
			GameData.getInstance().nRescueGuideBonusLevel = nIndex;
			break;
		}
		
		
		// Runs after the row switch; row buttons match no case here and only refresh the total
		// below.
		switch(g.name)
		{
		case "btnOK":
			int nReduceGold = getReduceGold();
			// Example: arrow 2, HP 0, armor 1 and guide 1 cost the arrow price of row 2 plus the
			// armor and guide prices of row 1.
			if(GameData.getInstance().gold >= nReduceGold) {
				GameData.getInstance().gold -= nReduceGold;
				PlayerPrefs.SetInt("gold", GameData.getInstance().gold);
				TDGameManager.getInstance().playSfx("menuclose");
				// Slides bg out to y 15; disablePanel runs when the tween ends.
				base.transform.Find("bg").DOMoveY(15, 1).SetUpdate(true).OnComplete(disablePanel);
				TDGameManager.getInstance().hideBanner(true);
				
				GameManager.instance.state = GameManager.GameState.Playing;
				
				
				// The bought arrow value is stored for gameplay; a level of 0 leaves the 0 written
				// by Start.
				if(GameData.getInstance().nRescueArrowBonusLevel > 0) {
					PlayerPrefs.SetInt("extendArrow2", Singleton<DBTableManager>.Instance.defineRescueSkills[GameData.getInstance().nRescueArrowBonusLevel].nArrowBonusValue);
				}
				
			} else {
				TDGameManager.getInstance().playSfx("menuup");
				panelBuy.SetActive(true);
				panelBuy.SendMessage("showPanel");
			}
			break;
		case "btnAddCoin":
			TDGameManager.getInstance().playSfx("menuup");
			panelBuy.SetActive(true);
			panelBuy.SendMessage("showPanel");
			break;
		default:
			break;
		}
		// The total is redrawn after every click, including failed purchases.
		txtCoin.text = getReduceGold().ToString();
	}
	
	/// <summary>
	/// Sums, for each bonus, the price column from the skill row equal to its level; levels of 0
	/// add nothing, so all zeros cost 0.
	/// </summary>
	private int getReduceGold()
	{
		int nGold = 0;
		int nArrow = GameData.getInstance().nRescueArrowBonusLevel;
		int nHP = GameData.getInstance().nRescueHPBonusLevel;
		int nArmor = GameData.getInstance().nRescueArmorBonusLevel;
		int nGuide = GameData.getInstance().nRescueGuideBonusLevel;
		
		if(nArrow > 0) {
			nGold += Singleton<DBTableManager>.Instance.defineRescueSkills[nArrow].nArrowBonusPrice;
		}
		if(nHP > 0) {
			nGold += Singleton<DBTableManager>.Instance.defineRescueSkills[nHP].nHPBonusPrice;
		}
		if(nArmor > 0) {
			nGold += Singleton<DBTableManager>.Instance.defineRescueSkills[nArmor].nArmorPrice;
		}
		if(nGuide > 0) {
			nGold += Singleton<DBTableManager>.Instance.defineRescueSkills[nGuide].nGuidePrice;
		}
		
		return nGold;
	}
	
	/// <summary>
	/// Alpha is 1 for a positive level and 0.1 otherwise; colors are rewritten only when the alpha
	/// differs.
	/// </summary>
	private void setTextAlpha(Text txt1, Text txt2, int nLevel)
	{
		Color c = txt1.color;
		float value = 1f;
		if(nLevel <= 0) {
			value = 0.1f;
		}
		if(c.a != value) {
			txt1.color = new Color(c.r, c.g, c.b, value);
		}
		
		c = txt2.color;
		if(c.a != value) {
			txt2.color = new Color(c.r, c.g, c.b, value);
		}
	}
	
	/// <summary>
	/// Levels of 0 or below use row 1, so there is always a row to preview.
	/// </summary>
	private DefineRescueSkill getSkill(int nLevel)
	{
		if(nLevel > 0) {
			return Singleton<DBTableManager>.Instance.defineRescueSkills[nLevel];
		}
		return Singleton<DBTableManager>.Instance.defineRescueSkills[1];
	}
	
	/// <summary>
	/// Fills the "{0}" placeholder of the description in row nIndex.
	/// </summary>
	private string getDescription(int nIndex, string strValue)
	{
		string str = Singleton<DBTableManager>.Instance.defineRescueSkillDescripts[nIndex].strDescript;
		return str.Replace("{0}", strValue);
	}

	private void disablePanel()
	{
		base.gameObject.SetActive(false);
		// Game speed returns to the value kept in GameData.
		Time.timeScale = GameData.getInstance().timeScale;
		GameData.getInstance().isLock = false;
	}
}
