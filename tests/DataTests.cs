/*
 * Checks that the table manager singleton fills its dictionaries from the csv files with the
 * expected keys and values. The expected keys are mostly fixed ranges, and the expected values are
 * read back from the raw rows through Kit. The tables must also survive a scene change. A second
 * test shows that a repeated Initialize throws partway through, and that a second manager
 * component does not replace the first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class DataTests
{
	/// <summary>
	/// Sorts the keys so they can be compared with ordered ranges, whatever order the dictionary
	/// enumerates them in.
	/// </summary>
	static IEnumerable<int> Keys<T>(Dictionary<int, T> d) { return d.Keys.OrderBy(k => k); }

	[Fact] // the tables the game starts with hold every row of the built files (decimals read with a point on a
	       // comma-decimal device), and survive a scene load
	public void LoadsEveryTable()
	{
		var culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		DBTableManager db;
		// The finally block restores the culture even if Boot throws, so later tests don't run
		// under de-DE.
		try { Kit.Boot(); db = Singleton<DBTableManager>.Instance; } finally { CultureInfo.CurrentCulture = culture; }
		// Column 4 of hero row 1000, parsed with the invariant culture, is the speed the table
		// must hold.
		Assert.Equal(float.Parse(Kit.Row("csv/hero", 1000)[4], CultureInfo.InvariantCulture), db.defineSurppoters[1000].speed);
		Assert.Equal(Enumerable.Range(1, 57), Keys(db.defineStages));
		foreach (var stage in db.defineStages)
			Assert.Equal(Enumerable.Range(1, Kit.Csv("csv/stage" + stage.Key).Length), Keys(stage.Value));
		// Splits every lane's mob-type string on '_' and drops "0" entries, giving every monster
		// id a stage can spawn.
		var spawned = db.defineStages.Values.SelectMany(s => s.Values)
			.SelectMany(r => new[] { r.strMobTypes1, r.strMobTypes2, r.strMobTypes3, r.strMobTypes4 })
			.SelectMany(t => t.Split('_')).Where(t => t != "0").Select(int.Parse);
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 99, 100, 1001, 1002, 1011, 1012 }, Keys(db.defineMonsters));
		// The spawned ids must be a subset of the defined monster keys, so no stage names an
		// undefined monster.
		Assert.Subset(db.defineMonsters.Keys.ToHashSet(), spawned.ToHashSet());
		Assert.Equal("zombie", db.defineMonsters[1].strPrefab);
		Assert.Equal(Enumerable.Range(1000, 12), Keys(db.defineSurppoters));
		Assert.Equal(Enumerable.Range(1, 10), Keys(db.defineSurppoterUpgrades));
		Assert.All(db.defineSurppoterUpgrades.Values, heroes => Assert.Equal(Enumerable.Range(0, 12), Keys(heroes)));
		var upgrade = Kit.Row("csv/heroupgrade", 4);
		// Each heroupgrade row holds six columns per hero after a leading column. Hero index 3 has
		// its price in column 3*6+1 = 19, and index 11 has its HP in column 11*6+5 = 71.
		Assert.Equal(int.Parse(upgrade[3 * 6 + 1]), db.defineSurppoterUpgrades[4][3].nLevelupPrice);
		Assert.Equal(int.Parse(upgrade[11 * 6 + 5]), db.defineSurppoterUpgrades[4][11].nHP);
		Assert.Equal(Enumerable.Range(1, 10), Keys(db.defineSkills));
		Assert.Equal(int.Parse(Kit.Row("csv/skill", 7)[26]), db.defineSkills[7].nLightingMagicDamage);
		Assert.Equal(Enumerable.Range(1, 12), Keys(db.defineSkillDescript));
		Assert.Equal(Enumerable.Range(1, 12), Keys(db.defineHeroNames));
		Assert.Equal(Enumerable.Range(1, 5), Keys(db.defineRescueSkills));
		Assert.Equal(Enumerable.Range(1, 4), Keys(db.defineRescueSkillDescripts));
		Assert.InRange(db.defineLevels.Count, 40, 1000);
		Assert.Equal(Enumerable.Range(1, db.defineLevels.Count), Keys(db.defineLevels));
		Assert.All(Enumerable.Range(0, 57), n => Assert.Equal("game", db.defineStageIcons["roadmark_" + n].sceneName));
		Kit.Clean();
		Driver.Click("btnStart");
		Driver.Wait(1.2f);
		// Unity's == on the instance confirms that the very same object survived the load.
		Assert.True(Singleton<DBTableManager>.Instance == db);
	}

	[Fact] // a duplicate key throws and stops the load, leaving later tables as they were; a second copy removes itself
	public void DuplicateKeyStopsTheLoad()
	{
		Kit.Boot();
		var db = Singleton<DBTableManager>.Instance;
		var copy = new GameObject("copy").AddComponent<DBTableManager>();
		Engine.Step();
		// The copy compares equal to null after one step, so it destroyed itself and the first
		// instance stays registered.
		Assert.True(copy == null && Singleton<DBTableManager>.Instance == db);
		Assert.Throws<ArgumentException>(db.Initialize);
		Assert.Equal(57, db.defineStages.Count);
		Assert.Equal(18, db.defineMonsters.Count);
		db.defineStages.Clear();
		db.defineSkills.Clear();
		// Stages refill to 57 but skills stay empty, so the duplicate that throws is loaded after
		// stages and before skills.
		Assert.Throws<ArgumentException>(db.Initialize);
		Assert.Equal(57, db.defineStages.Count);
		Assert.Empty(db.defineSkills);
	}
}
