/*
 * Drives the skill book, hero panel, item shop, buy panel and not-enough panels on the level map.
 * Each test seeds saved values through Kit.LevelMenu, opens a panel, clicks through it, and
 * compares the shown texts with csv rows. Gold, rune, levels and the map lock are then checked in
 * PlayerPrefs and Kit.Data. Open waits for a panel to finish sliding in before its children are
 * clicked, and every test ends with Kit.Clean.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class PanelTests
{
	static int Int(string s) { return int.Parse(s); }

	/// <summary>
	/// The one-second wait lets the panel's slide-in finish before anything inside it is clicked.
	/// </summary>
	static void Open(string button) { Driver.Click(button); Driver.Wait(1); }

	/// <summary>
	/// Cast&lt;int&gt; flattens the 4×3 upstates array, so this sums all twelve skill levels.
	/// </summary>
	static int SkillSum() { return Kit.Data.upstates.Cast<int>().Sum(); }

	[Fact] // the skill book locks the map, shows saved levels, opens a skill for its csv price, saves, closes and unlocks
	public void SkillBookOpensASkill()
	{
		// upstates holds four '#'-separated rows of three '_'-separated levels. Here skill 2 (row
		// 1, column 2) is at level 3 and skill 9 (row 3, column 3) is at level 10.
		Kit.LevelMenu("gold", 1000, "upstates", "0_3_0#0_0_0#0_0_10#0_0_0");
		Open("btnUpgrade");
		Assert.True(Kit.Data.isLock);
		Assert.Contains("menuup", AudioSource.Played);
		Assert.Equal("Lv.3", Kit.TextOf("PanelUpgrade/bg/1/2/level/Text").text);
		Assert.Equal("Lv.10", Kit.TextOf("PanelUpgrade/bg/3/3/level/Text").text);
		// A skill at level 0 shows its lock and one with any level does not.
		Assert.True(Kit.Shown("PanelUpgrade/bg/1/1/lock") && !Kit.Shown("PanelUpgrade/bg/1/2/lock"));
		Driver.Click("PanelUpgrade/1/1");
		string[] text = Kit.Row("csv/skillDescript_English", 1), row1 = Kit.Row("csv/skill", 1);
		// At level 0 the detail reads row 1: its price comes from column 1 and the stat fills
		// "{0}" with column 2.
		Assert.Equal(new[] { text[1], text[2], text[3].Replace("{0}", row1[2]), row1[1], "Open" },
			new[] { "txtName", "txtTip", "txtStat", "txtGoldPrice", "btnUpgrade/Text" }.Select(Kit.Text));
		Driver.Click("PanelUpgrade/btnUpgrade");
		Assert.Equal("levelup", AudioSource.Played.Last());
		// Only the first entry moves, from 0 to 1; the rest of the saved string is unchanged.
		Assert.Equal("1_3_0#0_0_0#0_0_10#0_0_0", PlayerPrefs.GetString("upstates"));
		Assert.Equal(1000 - Int(row1[1]), PlayerPrefs.GetInt("gold"));
		Assert.Equal(1000 - Int(row1[1]), Kit.Data.gold);
		Assert.Equal("Lv.1", Kit.TextOf("PanelUpgrade/bg/1/1/level/Text").text);
		// Once a skill is open, the price shown comes from the next row, here row 2.
		Assert.Equal(Kit.Row("csv/skill", 2)[1], Kit.Text("txtGoldPrice"));
		Assert.Equal("Level Up", Kit.Text("btnUpgrade/Text"));
		Driver.Click("PanelUpgrade/btnClose");
		Driver.Wait(1.1f);
		Assert.False(Kit.Shown("PanelUpgrade") || Kit.Data.isLock);
		Kit.Clean();
	}

	[Theory] // the detail follows the level (stat formats, next price); max level charges nothing; short of gold opens the not-enough panel
	[InlineData(7, 3, 1000, "Spell cooldown -15%")]
	[InlineData(10, 10, 1000, "Damage: 120\nTime: 20")]
	[InlineData(4, 3, 0, "Ice arrow damage +30%")]
	[InlineData(3, 3, 1000, "Shot interval: 0.8s")]
	public void SkillLevelRules(int skill, int level, int gold, string stat)
	{
		var states = new int[12];
		states[skill - 1] = level;
		// Turns the 1-based skill into a grid cell; for example, skill 7 gives row 2, column 0,
		// clicked as "PanelUpgrade/3/1".
		int row = (skill - 1) / 3, col = (skill - 1) % 3;
		// Writes the states in groups of three; skill 7 at level 3 gives
		// "0_0_0#0_0_0#3_0_0#0_0_0".
		Kit.LevelMenu("gold", gold, "upstates", string.Join("#", Enumerable.Range(0, 4).Select(i => string.Join("_", states.Skip(i * 3).Take(3)))));
		Open("btnUpgrade");
		Driver.Click("PanelUpgrade/" + (row + 1) + "/" + (col + 1));
		// The price comes from row level+1. Skills 1–9 use column skill*2−1 (skill 4 at level 3
		// reads row 4, column 7), and skills from 10 use 19+(skill−10)*3. Level 10 costs 0.
		int price = level < 10 ? Int(Kit.Row("csv/skill", level + 1)[skill <= 9 ? skill * 2 - 1 : 19 + (skill - 10) * 3]) : 0;
		Assert.Equal(price.ToString(), Kit.Text("txtGoldPrice"));
		Assert.Equal(level < 10 ? "Level Up" : "Level Max", Kit.Text("btnUpgrade/Text"));
		Assert.Equal(stat, Kit.TextOf("PanelUpgrade/bg/Detail/txtStat").text);
		Driver.Click("PanelUpgrade/btnUpgrade");
		// Gold equal to the price still pays, but a skill at level 10 is never charged.
		bool paid = level < 10 && gold >= price;
		Assert.Equal(paid ? level + 1 : level, Kit.Data.upstates[row, col]);
		Assert.Equal(gold - (paid ? price : 0), Kit.Data.gold);
		Assert.Equal(paid, AudioSource.Played.Contains("levelup"));
		// The not-enough panel opens only below max level when gold is short; a click at max level
		// shows nothing.
		Assert.Equal(level < 10 && !paid, Kit.Shown("PanelNotEnoughCoin1"));
		Kit.Clean();
	}

	[Fact] // a paid reset sets every skill to 0 for 3000 gold, saves both and refreshes the grid
	public void ResetClearsSkills()
	{
		// The levels sum to 58 before the reset. Paying 3000 of 5000 leaves 2000.
		Kit.LevelMenu("gold", 5000, "upstates", "1_2_3#4_5_6#7_8_9#10_1_2");
		Open("btnUpgrade");
		Driver.Click("PanelUpgrade/btnReset");
		Assert.Equal(new[] { Kit.Lang("askReset"), Kit.Lang("resetTip"), Kit.Lang("btnConfirm"), Kit.Lang("btnCancel") },
			new[] { "askReset", "resetTip", "btnConfirm/Text", "btnCancel/Text" }.Select(Kit.Text));
		Driver.Click("PanelReset/btnConfirm");
		Assert.False(Kit.Shown("PanelUpgrade/PanelReset"));
		Assert.Equal(0, SkillSum());
		Assert.Equal("0_0_0#0_0_0#0_0_0#0_0_0", PlayerPrefs.GetString("upstates"));
		// Every cell's lock shows again because all levels are now 0.
		Assert.All(Enumerable.Range(0, 12), i => Assert.True(Kit.Shown("PanelUpgrade/bg/" + (i / 3 + 1) + "/" + (i % 3 + 1) + "/lock")));
		Assert.Equal(2000, Kit.Data.gold);
		Assert.Equal(2000, PlayerPrefs.GetInt("gold"));
		Kit.Clean();
	}

	[Theory] // short of 3000 gold the reset opens the not-enough panel instead; Cancel only closes
	[InlineData("btnConfirm", 2999)]
	[InlineData("btnCancel", 5000)]
	public void ResetRefusedOrCancelled(string button, int gold)
	{
		Kit.LevelMenu("gold", gold, "upstates", "1_0_0#0_0_0#0_0_0#0_0_2");
		Open("btnUpgrade");
		Driver.Click("PanelUpgrade/btnReset");
		Driver.Click("PanelReset/" + button);
		Assert.False(Kit.Shown("PanelUpgrade/PanelReset"));
		Assert.Equal(button == "btnConfirm", Kit.Shown("PanelNotEnoughCoin1"));
		// The seeded levels 1 and 2 sum to 3, so an unchanged sum means no reset happened.
		Assert.True(Kit.Data.gold == gold && SkillSum() == 3);
		Kit.Clean();
	}

	static string[] HeroStats(int hero, int level)
	{
		string[] up = Kit.Row("csv/heroupgrade", level);
		// Each hero takes six columns, and columns at+4, at+5 and at+6 feed the three shown stats
		// in order.
		int at = (hero - 1) * 6;
		// The move value is scaled by 1000, raised by 1 and truncated, then floored to tens. A
		// product of 849.99 becomes 850.99, then 850, and stays 850.
		return new[] { up[at + 4], up[at + 5], ((int)(float.Parse(up[at + 6], CultureInfo.InvariantCulture) * 1000 + 1) / 10 * 10).ToString() };
	}

	static string[] ShownStats() { return new[] { "txtAttNum", "txtHPNum", "txtMoveNum" }.Select(Kit.Text).ToArray(); }

	[Fact] // heroes show their saved level; touching one shows its csv name, stats and price; runes buy a level
	public void HeroLevelsUp()
	{
		// Hero 12 sits in grid row 4, column 3. Hero 1 has no saved level, so it stays locked.
		Kit.LevelMenu("rune", 100, "Hero2_Level", 3, "Hero12_Level", 10);
		Open("btnHero");
		Assert.True(Kit.Data.isLock);
		Assert.Equal("LV.3", Kit.TextOf("PanelHero/bg/containerbg/1/2/nstar/Text").text);
		Assert.Equal("LV.10", Kit.TextOf("PanelHero/bg/containerbg/4/3/nstar/Text").text);
		Assert.True(Kit.Shown("PanelHero/bg/containerbg/1/1/lock") && !Kit.Shown("PanelHero/bg/containerbg/1/2/lock"));
		Driver.Click("PanelHero/1/2");
		// Hero 2 at level 3 pays from row 4 at column (2−1)*6+1 = 7.
		int price = Int(Kit.Row("csv/heroupgrade", 4)[7]);
		Assert.Equal(Kit.Row("csv/heroName", 2)[1], Kit.Text("txtHeroName"));
		Assert.Equal(HeroStats(2, 3), ShownStats());
		Assert.Equal(price.ToString(), Kit.Text("txtPrice"));
		Assert.Equal("Level Up", Kit.Text("btnLevelUp/Text"));
		Driver.Click("btnLevelUp");
		Assert.Equal("levelup", AudioSource.Played.Last());
		Assert.Equal(4, PlayerPrefs.GetInt("Hero2_Level"));
		Assert.Equal(100 - price, PlayerPrefs.GetInt("rune"));
		Assert.Equal("LV.4", Kit.TextOf("PanelHero/bg/containerbg/1/2/nstar/Text").text);
		Assert.Equal(HeroStats(2, 4), ShownStats());
		Driver.Click("PanelHero/btnClose");
		Driver.Wait(1.1f);
		Assert.False(Kit.Shown("PanelHero") || Kit.Data.isLock);
		Kit.Clean();
	}

	[Theory] // a locked hero shows level-1 stats and opens for the level-1 price; max level charges nothing; short of runes opens the not-enough panel
	[InlineData(5, 0, 100)]
	[InlineData(7, 10, 100)]
	[InlineData(3, 3, 0)]
	public void HeroLevelRules(int hero, int level, int rune)
	{
		// Kit.LevelMenu takes key/value pairs. At level 0 the hero key is left unset, so the hero
		// starts locked.
		Kit.LevelMenu(level == 0 ? new object[] { "rune", rune } : new object[] { "rune", rune, "Hero" + hero + "_Level", level });
		Open("btnHero");
		Driver.Click("PanelHero/" + ((hero - 1) / 3 + 1) + "/" + ((hero - 1) % 3 + 1));
		// Hero 5 at level 0 is priced from row 1 at column 25; any hero at level 10 costs 0.
		int price = level < 10 ? Int(Kit.Row("csv/heroupgrade", level + 1)[(hero - 1) * 6 + 1]) : 0;
		Assert.Equal(price.ToString(), Kit.Text("txtPrice"));
		Assert.Equal(level == 0 ? "Open" : level < 10 ? "Level Up" : "Level Max", Kit.Text("btnLevelUp/Text"));
		// Math.Max makes a locked hero show the level-1 stats.
		Assert.Equal(HeroStats(hero, Math.Max(level, 1)), ShownStats());
		Driver.Click("btnLevelUp");
		bool paid = level < 10 && rune >= price;
		// GetInt reads an unset key as 0, so a locked hero that wasn't paid for still reads 0.
		Assert.Equal(paid ? level + 1 : level, PlayerPrefs.GetInt("Hero" + hero + "_Level"));
		Assert.Equal(rune - (paid ? price : 0), Kit.Data.rune);
		Assert.Equal(level < 10 && !paid, Kit.Shown("PanelNotEnoughCoin2"));
		Kit.Clean();
	}

	/// <summary>
	/// Fills "{0}" in column 1 of the given rescueSkillDescript line with the given value.
	/// </summary>
	static string Bonus(int line, string value) { return Kit.Row("csv/rescueSkillDescript", line)[1].Replace("{0}", value); }

	[Fact] // the item shop previews level 1, steps the bonuses, totals them and takes the gold on Fight
	public void ItemShopBuysBonuses()
	{
		Kit.LevelMenu("gold", 1000);
		Open("btnShop");
		string[] r1 = Kit.Row("csv/rescueSkill", 1), r2 = Kit.Row("csv/rescueSkill", 2);
		// Before any click, bonus 0 previews row 1's value and price, bonus 3 reads "Off", and the
		// total is 0.
		Assert.Equal(new[] { Bonus(1, r1[2]), r1[1] + " Gold", Bonus(4, "Off"), "0", Kit.Lang("fight") },
			new[] { "stren0", "strenCoin0", "stren3", "txtCoin", "btnOK/Text" }.Select(Kit.Text));
		Driver.Click("selbg0/btnPlus");
		Driver.Click("selbg0/btnPlus");
		Driver.Click("selbg3/btnPlus");
		// Two clicks put bonus 0 on row 2, priced by column 1. Switching bonus 3 on adds row 1's
		// column 7.
		int total = Int(r2[1]) + Int(r1[7]);
		Assert.Equal(new[] { Bonus(1, r2[2]), r2[1] + " Gold", Bonus(4, "On"), total.ToString() },
			new[] { "stren0", "strenCoin0", "stren3", "txtCoin" }.Select(Kit.Text));
		Driver.Click("btnOK");
		Assert.Equal(1000 - total, PlayerPrefs.GetInt("gold"));
		Assert.Equal(1000 - total, Kit.Data.gold);
		// The chosen bonus-0 value, r2[2], is what gets saved under extendArrow2.
		Assert.Equal(Int(r2[2]), PlayerPrefs.GetInt("extendArrow2"));
		Assert.Equal(GameManager.GameState.Playing, GameManager.instance.state);
		Driver.Wait(1.1f);
		Assert.False(Kit.Shown("PanelItemShop") || Kit.Data.isLock);
		Kit.Clean();
	}

	[Fact] // bonuses wrap 0..5 both ways, the guide toggles, and Fight short of gold opens the buy panel and keeps the gold
	public void ItemShopWrapsAndRefuses()
	{
		Kit.LevelMenu("gold", 10);
		Open("btnShop");
		// Minus from 0 wraps to level 5. Bonus 1 then reads row 5: column 4 as a negative percent
		// (0.2 shows "-20%") and column 3 as the price.
		Driver.Click("selbg1/btnMinus");
		string[] r5 = Kit.Row("csv/rescueSkill", 5);
		Assert.Equal(Bonus(2, "-" + Math.Round(double.Parse(r5[4], CultureInfo.InvariantCulture) * 100) + "%"), Kit.Text("stren1"));
		Assert.Equal(r5[3] + " Gold", Kit.Text("strenCoin1"));
		// Plus from 5 wraps back to 0. Toggling bonus 3 on and off then brings the total back to
		// 0.
		Driver.Click("selbg1/btnPlus");
		Driver.Click("selbg3/btnPlus");
		Driver.Click("selbg3/btnMinus");
		Assert.Equal(Bonus(4, "Off"), Kit.Text("stren3"));
		Assert.Equal("0", Kit.Text("txtCoin"));
		// Bonus 2 wraps to 5, so the total becomes row 5's column 5.
		Driver.Click("selbg2/btnMinus");
		Assert.Equal(r5[5], Kit.Text("txtCoin"));
		Driver.Click("btnOK");
		// With only 10 gold, the buy panel opens on top of the item shop and no gold or bonus is
		// spent.
		Assert.True(Kit.Shown("PanelBuy") && Kit.Shown("PanelItemShop"));
		Assert.Equal(10, Kit.Data.gold);
		Assert.Equal(0, PlayerPrefs.GetInt("extendArrow2"));
		Kit.Clean();
	}

	[Fact] // the buy panel switches tabs, asks the store for each pack (unpaid: nothing granted), offers free coins, closes and slides in again
	public void BuyPanelAsksTheStore()
	{
		Kit.LevelMenu("gold", 10, "rune", 5);
		Open("btnAddGold");
		Assert.True(Kit.Shown("goldShop") && !Kit.Shown("runeShop"));
		for (int i = 0; i < 8; i++) {
			// Buttons 0–3 are clicked on the gold tab and 4–7 after switching to the rune tab.
			// Each click adds one request, in click order.
			if (i == 4) Driver.Click("btnRuneShop");
			Driver.Click("btnBuy" + i);
		}
		Assert.True(Kit.Shown("runeShop") && !Kit.Shown("goldShop"));
		Assert.Equal(new[] { "bow01000", "bow03000", "bow10000", "bow50000", "runetier1", "runetier2", "runetier3", "runetier4" }, GarageInappManager.Requests);
		// Without a completed purchase, neither the gold nor the rune balance changes in memory or
		// in PlayerPrefs.
		Assert.True(Kit.Data.gold == 10 && Kit.Data.rune == 5 && PlayerPrefs.GetInt("gold") == 10 && PlayerPrefs.GetInt("rune") == 5);
		Driver.Click("btnGoldShop");
		Assert.True(Kit.Shown("goldShop") && !Kit.Shown("runeShop"));
		Driver.Click("btnFree");
		Assert.True(Kit.Shown("panelFreeCoin"));
		Driver.Click("panelFreeCoin/btnClose");
		Driver.Click("PanelBuy/bg/btnClose");
		Driver.Wait(1.1f);
		Assert.False(Kit.Shown("PanelBuy"));
		Driver.Click("btnAddRune");
		Driver.Wait(0.3f);
		// Partway through the slide the panel lies between its start and its rest position, and
		// after it finishes it rests at y = 0.
		Assert.InRange(Kit.Find("PanelBuy/bg").transform.position.y, 0.5f, 14.5f);
		Driver.Wait(0.6f);
		Assert.Equal(0, Kit.Find("PanelBuy/bg").transform.position.y, 2);
		Kit.Clean();
	}

	[Fact] // the not-enough panels show their texts and lead to the buy panel, whose close keeps the lock only while the skill book is open
	public void NotEnoughLeadsToBuyPanel()
	{
		// Gold and rune are left unset, so both the skill-1 upgrade and hero 2's level-up are
		// unaffordable.
		Kit.LevelMenu("Hero2_Level", 3);
		Open("btnUpgrade");
		Driver.Click("PanelUpgrade/btnUpgrade");
		Assert.Equal(new[] { Kit.Lang("notEnough"), Kit.Lang("dontMiss"), Kit.Lang("btnGetCoin") },
			new[] { "title", "tip", "btnGetCoin/Text" }.Select(Kit.Text));
		Driver.Click("btnGetCoin");
		Assert.True(Kit.Shown("PanelBuy") && !Kit.Shown("PanelNotEnoughCoin1"));
		Driver.Click("PanelBuy/bg/btnClose");
		Driver.Wait(1.1f);
		// The skill book is still open beneath the buy panel, so closing the buy panel keeps the
		// map lock.
		Assert.True(Kit.Data.isLock);
		Driver.Click("PanelUpgrade/btnClose");
		Driver.Wait(1.1f);
		Open("btnHero");
		Driver.Click("PanelHero/1/2");
		Driver.Click("btnLevelUp");
		Assert.Equal(new[] { Kit.Lang("notEnough"), Kit.Lang("notEnoughTip"), Kit.Lang("btnGetCoin") },
			new[] { "title", "tip1", "PanelNotEnoughCoin2/bg/btnConfirm/Text" }.Select(p => p.Contains('/') ? Kit.TextOf(p).text : Kit.Text(p)));
		Driver.Click("PanelNotEnoughCoin2/btnConfirm");
		Assert.True(Kit.Shown("PanelBuy") && !Kit.Shown("PanelNotEnoughCoin2"));
		Driver.Click("PanelBuy/bg/btnClose");
		Driver.Wait(1.1f);
		// Here the hero panel lies beneath, yet closing the buy panel releases the lock.
		Assert.False(Kit.Data.isLock);
		Kit.Clean();
	}
}
