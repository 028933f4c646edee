// Issue 5 jobs 1-5: the "game" scene plays a stage (HUD start, waves, aiming and shooting, arrow
// types, monsters). Expected values come from the rules and the csv tables.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleTests
{
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// A value of csv/skill at level (row) and column name.
	static float Skill(int level, string column)
	{
		var head = System.IO.File.ReadLines(System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", "csv", "skill.csv")).First().Split(',');
		return F(Kit.Row("csv/skill", level)[Array.IndexOf(head, column)]);
	}

	static string[] Monster(int id) { return Kit.Row("csv/monster", id); }

	// The stage's summed enemy hp: per row and lane, the weakest listed monster × waves × minimum.
	static int StageHp(int stage)
	{
		var hp = Kit.Csv("csv/monster").ToDictionary(r => r[0], r => int.Parse(r[3]));
		return Kit.Csv("csv/stage" + stage).Sum(r => Enumerable.Range(0, 4).Sum(l => {
			var ids = r[1 + l * 5].Split('_').Where(hp.ContainsKey).ToList();
			return ids.Count == 0 ? 0 : ids.Min(i => hp[i]) * int.Parse(r[3 + l * 5]) * int.Parse(r[4 + l * 5]);
		}));
	}

	static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 0.001f, expected + " != " + actual); }

	static Vector3 Px(Vector3 world) { return Camera.main.WorldToScreenPoint(world); }

	static void TapAt(Vector3 world) { var p = Px(world); Driver.Tap(p.x, p.y); }

	// No waves and no shooting: the spawner's lanes and the archer stop (the archer as at game over).
	static void Quiet()
	{
		LevelGenerator.Instance.StopAllCoroutines();
		Kit.Find("ground").SendMessage("over");
	}

	// Spawns monster id as LevelGenerator does (the bosses' minions as their bosses spawn them), at x
	// when given, and runs a frame (Start).
	static EnemyBase Spawn(int id, float? x = null)
	{
		GameObject g;
		if (id > 1010) {
			g = (GameObject)UnityEngine.Object.Instantiate(Kit.Find(Monster(id)[1]), new Vector3(6, -1.2f, 0), Quaternion.identity);
			g.SetActive(true);
			g.SendMessage("setInfo", Singleton<DBTableManager>.Instance.defineMonsters[id]);
			g.SendMessage("startMove");
		}
		else g = LevelGenerator.Instance.createZombie(id);
		if (x != null) g.transform.position = new Vector3(x.Value, g.transform.position.y, 0);
		Driver.Wait(0.02f);
		return g.GetComponent<EnemyBase>();
	}

	// Runs frames until done (at most seconds of game time); fails when it never is.
	static void Until(Func<bool> done, float seconds = 10)
	{
		for (float end = Time.unscaledTime + seconds; !done() && Time.unscaledTime < end; ) Driver.Wait(0.02f);
		Assert.True(done(), "timed out");
	}

	static List<EnemyBase> Spawned() { return UnityEngine.Object.FindObjectsOfType<EnemyBase>().Where(e => e.name.EndsWith("(Clone)")).ToList(); }

	static float Hurt(EnemyBase e) { return F(Monster(e.nIndex)[3]) - e.getHp(); }

	[Fact] // fade, stage label, music, enemy hp, level, exp and emblem; the tutorial pauses stage 1 after 1.5 s
	public void StageStarts()
	{
		Kit.Play(1);
		var ui = Kit.Get<GameUI>();
		Assert.True(Kit.Shown("PanelFade"));
		Assert.Equal(new[] { "Stage 1", "180/180", "LV.1", "0 / 100" }, new[] { "stageText", "enemyHPText", "txtLV", "txtExp" }.Select(Kit.Text));
		Assert.Equal("mode_defense", Kit.Music);
		Assert.Equal((1f, 0f, "emblem_1"), (ui.enemyHPBar.fillAmount, ui.expBar.fillAmount, ui.emblemImage.sprite.name));
		Driver.Wait(1.2f);
		Assert.False(Kit.Shown("PanelFade") || Kit.Shown("PanelTutor"));
		Driver.Wait(0.4f);
		Assert.True(Kit.Shown("PanelTutor"));
		Assert.Equal(0, Time.timeScale);
		Driver.Click("btnTutorClose");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Kit.Shown("PanelTutor"));
		Kit.Clean();
	}

	[Theory] // boss music on stages 5, 11, 18, 24 only; hp from the stage's monsters; saved level, exp and its emblem; no tutorial
	[InlineData(5, 7, 50, "defense_boss_stage")]
	[InlineData(11, 12, 0, "defense_boss_stage")]
	[InlineData(18, 3, 100, "defense_boss_stage")]
	[InlineData(24, 40, 900, "defense_boss_stage")]
	[InlineData(6, 21, 1, "mode_defense")]
	public void StageHudFollowsStageAndLevel(int stage, int level, int exp, string music)
	{
		Kit.Play(stage, "myLevel", level, "cExp", exp);
		string[] row = Kit.Row("csv/level", level);
		var ui = Kit.Get<GameUI>();
		Assert.Equal(music, Kit.Music);
		int hp = StageHp(stage);
		Assert.Equal(new[] { "Stage " + stage, hp + "/" + hp, "LV." + level, exp + " / " + row[1] },
			new[] { "stageText", "enemyHPText", "txtLV", "txtExp" }.Select(Kit.Text));
		Assert.Equal(exp / F(row[1]), ui.expBar.fillAmount, 3);
		Assert.Equal(row[4], ui.emblemImage.sprite.name);
		Driver.Wait(1.6f);
		Assert.False(Kit.Shown("PanelTutor"));
		Assert.Equal(1, Time.timeScale);
		Kit.Clean();
	}

	// Every frame until isEnd (or seconds): the first sight of each spawned monster, its time and id.
	static List<(float t, int id, Vector3 at)> Watch(float seconds)
	{
		var seen = new Dictionary<int, (float, int, Vector3)>();
		for (float end = Time.unscaledTime + seconds; Time.unscaledTime < end && !Kit.Data.isEnd; ) {
			Driver.Wait(0.02f);
			foreach (var e in Spawned()) if (!seen.ContainsKey(e.GetInstanceID())) seen[e.GetInstanceID()] = (Time.time, e.nIndex, e.transform.position);
		}
		return seen.Values.OrderBy(s => s.Item1).ToList();
	}

	[Fact] // stage 2: lane 1 spawns its rows with their gaps and repeats, "0" lanes nothing; the last spawn ends the stage
	public void WavesFollowTheStageTable()
	{
		Kit.Play(2);
		float start = Time.time;
		var spawns = Watch(40);
		Assert.True(Kit.Data.isEnd && LevelGenerator.Instance.IsAllLevelRoundComplite());
		var rows = Kit.Csv("csv/stage2");
		// row 1: 3 spawns 6 s apart, row 2: 4 spawns 5 s apart; each row's first comes 2 s after the last
		var gaps = rows.SelectMany(r => Enumerable.Range(0, int.Parse(r[3])).Select(i => i == 0 ? 2 : F(r[2]))).ToList();
		Assert.Equal(gaps.Count, spawns.Count);
		Assert.All(spawns, s => Assert.Equal(1, s.id));
		for (int i = 0; i < gaps.Count; i++) {
			float gap = spawns[i].t - (i == 0 ? start : spawns[i - 1].t);
			if (i == 0 || gaps[i] == 2) Assert.Equal(2, gap, 1);
			else Assert.InRange(gap, gaps[i] - 0.22f, gaps[i] + 0.52f);
		}
		Assert.Equal(spawns.Last().t, Time.time, 2);
		Kit.Clean();
	}

	[Fact] // stage 2 with empty cells: lanes 2-4 skip theirs and finish, lane 1's empty last row still ends the stage
	public void EmptyCellsAreSkipped()
	{
		Kit.Play(2);
		LevelGenerator.Instance.StopAllCoroutines();
		var stage = Singleton<DBTableManager>.Instance.defineStages[2];
		stage[1].strMobTypes2 = stage[1].strMobTypes3 = stage[1].strMobTypes4 = stage[2].strMobTypes1 = "";
		LevelGenerator.Instance.SendMessage("generate");
		var spawns = Watch(16);
		Assert.True(Kit.Data.isEnd && LevelGenerator.Instance.IsAllLevelRoundComplite());
		Assert.Equal(int.Parse(Kit.Row("csv/stage2", 1)[3]), spawns.Count);
		Kit.Clean();
	}

	[Fact] // stage 27 row 1: each of the four lanes spawns from its own cell at 2 s, lane 1 min..max of them 0.3 apart
	public void EachLaneSpawnsItsCell()
	{
		Kit.Play(27);
		var spawns = Watch(2.1f);
		var row = Kit.Row("csv/stage27", 1);
		var lanes = Enumerable.Range(0, 4).Select(l => spawns.Where(s => row[1 + l * 5].Split('_').Contains(s.id.ToString())).ToList()).ToList();
		Assert.Equal(spawns.Count, lanes.Sum(l => l.Count));
		Assert.InRange(lanes[0].Count, int.Parse(row[4]), int.Parse(row[5]));
		if (lanes[0].Count == 2) Assert.Equal(0.3f, lanes[0][1].at.x - lanes[0][0].at.x, 3);
		Assert.All(lanes.Skip(1), l => Assert.Single(l));
		Kit.Clean();
	}

	[Fact] // the archer shoots every attack-speed interval at the tap or drag point; low taps ignored; dust, shots and seconds counted
	public void ArcherShootsWhereTapped()
	{
		Kit.Game(2, "upstates", "0_0_5#0_0_0#0_0_0#0_0_0");
		LevelGenerator.Instance.StopAllCoroutines();
		var aim = new Vector3(1, -1.5f, 0);
		TapAt(aim);
		Near(aim, Kit.Find("aimer").transform.position);
		Driver.Tap(Px(aim).x, 20);	// below the spell slots' line
		Near(aim, Kit.Find("aimer").transform.position);
		var d = Kit.Data;
		int shots = d.nShoot, secs = d.timeelaspe;
		float t0 = Time.time;
		var times = new List<float>();
		Until(() => { if (d.nShoot > shots + times.Count) times.Add(Time.time); return times.Count == 3; }, 3);
		float every = Skill(5, "speed");
		Assert.Equal(every, times[1] - times[0], 1);
		Assert.Equal(every, times[2] - times[1], 1);
		Assert.Equal(d.nShoot, Kit.Find("hero").GetComponent<Animator>().Triggers.Count(t => t == "shoot"));
		Driver.Wait(0.5f);
		Assert.Contains(Spawned<SpriteRenderer>(), s => s.name == "dustori(Clone)" && (s.transform.position - aim).magnitude < 0.01f);
		Assert.Contains("arrowground", AudioSource.Played);
		Assert.InRange(d.timeelaspe - secs, (int)(Time.time - t0), (int)(Time.time - t0) + 1);
		var to = new Vector3(3, 0.5f, 0);
		var p = Px(to);
		Driver.Drag(p.x, p.y);
		Near(to, Kit.Find("aimer").transform.position);
		Driver.Wait(every + 0.4f);
		Assert.Contains(Spawned<SpriteRenderer>(), s => s.name == "dustori(Clone)" && (s.transform.position - to).magnitude < 0.01f);
		Kit.Clean();
	}

	[Fact] // one arrow hurts at most three enemies it passes, by the attack power row, then lands
	public void ArrowHurtsAtMostThree()
	{
		Kit.Game(2, "upstates", "0_2_0#0_0_0#0_0_0#0_0_0");
		LevelGenerator.Instance.StopAllCoroutines();
		var aim = new Vector3(0, -1.2f, 0);
		TapAt(aim);
		int shots = Kit.Data.nShoot;
		Until(() => Kit.Data.nShoot > shots, 2);
		var four = Enumerable.Range(0, 4).Select(_ => Spawn(1, aim.x)).ToList();
		four.ForEach(e => e.transform.position = aim);
		Driver.Wait(0.5f);
		Assert.Equal(shots + 1, Kit.Data.nShoot);
		Assert.Equal(new[] { 0f, Skill(2, "attack"), Skill(2, "attack"), Skill(2, "attack") }, four.Select(Hurt).OrderBy(h => h));
		Assert.Contains("arrowhit", AudioSource.Played);
		Kit.Clean();
	}

	[Fact] // arrow choice opens from stage 5 on and pauses; the chosen type is highlighted, shown and shot with its bonus;
	       // the fire arrow sets a hit monster burning until it dies; a retry starts on the plain arrow
	public void ArrowTypeIsChosen()
	{
		Kit.Game(5, "upstates", "0_0_0#0_4_3#0_0_0#0_0_0");
		Assert.False(Kit.Shown("leftsection/frame1/lock"));
		Driver.Click("leftsection");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Kit.Shown("PanelSelArrow"));
		Assert.Equal(Kit.Lang("arrowTitle"), Kit.Text("arrowTitle"));
		Color on = new Color(0.5f, 1, 0, 0.35f), off = new Color(0, 0, 0, 0.35f);
		Color[] Colors() { return new[] { "1001", "1002", "1003", "1004" }.Select(n => Kit.Find("PanelSelArrow/" + n).GetComponent<Image>().color).ToArray(); }
		Driver.Click("1002");
		Driver.Click("1003");
		Assert.Equal(new[] { off, off, on, off }, Colors());
		Assert.Equal(1003, Kit.Data.cArrowType);
		Assert.Equal(new[] { false, false, true, false }, Enumerable.Range(1, 4).Select(i => Kit.Shown("frame1/arrowicon" + i)));
		Driver.Click("btnClose");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Kit.Shown("PanelSelArrow"));
		LevelGenerator.Instance.StopAllCoroutines();
		var aim = new Vector3(0, -1.2f, 0);
		TapAt(aim);
		int shots = Kit.Data.nShoot;
		Until(() => Kit.Data.nShoot > shots, 2);
		Assert.Contains(Spawned<arrowScript>(), a => a.name == "1003Ori(Clone)");
		var zombie = Spawn(1);
		zombie.transform.position = aim;
		Driver.Wait(0.5f);
		Assert.Equal(Skill(1, "attack") * (1 + Skill(4, "lightning")), Hurt(zombie), 3);
		Driver.Click("leftsection");	// reopened: the stored type is highlighted
		Assert.Equal(new[] { off, off, on, off }, Colors());
		Driver.Click("1004");
		Driver.Click("btnClose");
		var burning = Spawn(1, 3);
		burning.SendMessage("hurtByWeapon", 1001);
		float hit = Hurt(burning);
		Assert.NotNull(burning.transform.Find("magic_fire_small(Clone)"));
		Driver.Wait(0.45f);
		Assert.Equal(hit + Skill(1, "attack") * Skill(3, "fire"), Hurt(burning), 3);
		burning.SendMessage("hurt", 9999f);
		Driver.Wait(0.02f);
		Assert.Null(burning.transform.Find("magic_fire_small(Clone)"));
		Driver.Click("btnpause");
		Driver.Click("btnRetry");
		Driver.Wait(1.1f);
		LevelGenerator.Instance.StopAllCoroutines();
		var plain = Spawn(1, 3);
		plain.SendMessage("hurtByWeapon", 1001);
		Assert.Equal(Skill(1, "attack"), Hurt(plain), 3);
		Kit.Clean();
	}

	static List<T> Spawned<T>() where T : Component { return UnityEngine.Object.FindObjectsOfType<T>().Where(c => c.name.EndsWith("(Clone)")).ToList(); }

	[Fact] // up to stage 4 the arrow frame stays locked: no panel, no pause
	public void ArrowTypeLockedThroughStage4()
	{
		Kit.Game(4);
		Assert.True(Kit.Shown("leftsection/frame1/lock"));
		Driver.Click("leftsection");
		Assert.False(Kit.Shown("PanelSelArrow"));
		Assert.Equal(1, Time.timeScale);
		Assert.DoesNotContain("click", AudioSource.Played.SkipWhile(n => n != "mode_defense"));
		Kit.Clean();
	}

	public static IEnumerable<object[]> MonsterKinds()
	{
		return Kit.Csv("csv/monster").GroupBy(r => r[1]).Select(g => new object[] { int.Parse(g.First()[0]) });
	}

	[Theory] // every kind walks in and hurts the wall its own way (bosses through what they summon); the pig passes by
	[MemberData(nameof(MonsterKinds))]
	public void MonsterReachesTheWall(int id)
	{
		Kit.Play(2);
		Quiet();
		var m = Spawn(id, -4);
		var d = Kit.Data;
		for (float end = Time.unscaledTime + 60; Time.unscaledTime < end && d.life == d.maxLife && m != null; ) Driver.Wait(0.1f);
		if (id == 100) {
			Assert.True(m == null, "the pig is gone past x -10");
			Assert.Equal(d.maxLife, d.life);
		}
		else {
			Assert.True(d.life < d.maxLife, Monster(id)[1] + " did not hurt the wall");
			if (id < 1001 || id > 1010) Assert.Equal(F(Monster(id)[2]), d.maxLife - d.life);	// bosses hurt through their minions
		}
		Kit.Clean();
	}

	[Fact] // tapped at, the first monster of the wave takes arrows, shows the damage, dies and pays; HUD hp drops
	public void MonsterDiesToArrows()
	{
		Kit.Game(2);
		Until(() => Spawned().Count > 0, 2);
		var m = Spawned()[0];
		Until(() => m.transform.position.x < 7.5f, 3);	// on screen, over the play field
		var bar = m.transform.Find("hpbar");
		float full = bar.localScale.x;
		string[] row = Monster(1);
		var shown = new HashSet<string>();
		for (float end = Time.unscaledTime + 8; Time.unscaledTime < end && m.getHp() > 0; ) {
			TapAt(m.transform.position);
			shown.UnionWith(Spawned<Text>().Where(t => t.name == "HpText(Clone)").Select(t => t.text));
			if (m.getHp() == 20) Assert.Equal(full * 2 / 3, bar.localScale.x, 3);
		}
		Assert.Contains("10", shown);
		var d = Kit.Data;
		Assert.Equal((1, int.Parse(row[6]), F(row[8]), int.Parse(row[5])), (d.enemyKilled, d.levelGold, d.levelExp, d.unitScore));
		Assert.Equal("Untagged", m.tag);
		Driver.Wait(0.5f);
		int hp = StageHp(2);
		Assert.Equal((hp - 30) + "/" + hp, Kit.Text("enemyHPText"));
		Assert.Equal((hp - 30f) / hp, Kit.Get<GameUI>().enemyHPBar.fillAmount, 3);
		Assert.Equal(row[8] + " / 100", Kit.Text("txtExp"));
		Driver.Wait(1.6f);
		Assert.True(m == null);
		Kit.Clean();
	}

	[Theory] // death pays the row's coin and exp raised by the gold/exp bonus rows (coin truncated); overkill and later hits count once
	[InlineData(1, "0_0_0#0_0_0#0_5_3#0_0_0")]
	[InlineData(11, "0_0_0#0_0_0#0_0_7#0_0_0")]
	[InlineData(9, "0_0_0#0_0_0#0_2_0#0_0_0")]
	public void DeathPaysWithBonus(int id, string upstates)
	{
		Kit.Play(2, "upstates", upstates);
		Quiet();
		var m = Spawn(id, 0);
		int[] up = upstates.Split('#', '_').Select(int.Parse).ToArray();
		string[] row = Monster(id);
		float coin = F(row[6]), exp = F(row[8]);
		coin += coin * (up[8] > 0 ? Skill(up[8], "gold") : 0);
		exp += exp * (up[7] > 0 ? Skill(up[7], "exp") : 0);
		var d = Kit.Data;
		float total = d.enemyHP;
		m.SendMessage("hurt", 9999f);
		m.SendMessage("hurt", 9999f);
		Assert.Equal(((int)coin, exp, int.Parse(row[5]), 1), (d.levelGold, d.levelExp, d.unitScore, d.enemyKilled));
		Assert.Equal(total - F(row[3]), d.enemyHP);
		Kit.Clean();
	}

	[Theory] // arrows: attack power row (level 0 reads row 1) raised by the chosen type's bonus when its level is above 0; burn ticks; spells by their slot level
	[InlineData("0_3_0#2_4_6#0_0_0#3_0_5")]
	[InlineData("0_0_0#0_0_0#0_0_0#0_7_0")]
	public void WeaponDamage(string upstates)
	{
		Kit.Play(2, "upstates", upstates);
		Quiet();
		int[] up = upstates.Split('#', '_').Select(int.Parse).ToArray();
		float Row(int level, string column) { return Skill(Math.Max(level, 1), column); }
		float arrow = Row(up[1], "attack");
		var expected = new Dictionary<(int weapon, int type), float> {
			[(1001, 1001)] = arrow,
			[(1001, 1002)] = arrow * (1 + (up[3] > 0 ? Row(up[3], "ice") : 0)),
			[(1001, 1003)] = arrow * (1 + (up[4] > 0 ? Row(up[4], "lightning") : 0)),
			[(1001, 1004)] = arrow * (1 + (up[5] > 0 ? Row(up[5], "fire") : 0)),
			[(2002, 1001)] = Row(up[9], "iceDamage"), [(2102, 1001)] = Row(up[9], "iceDamage"),
			[(2003, 1001)] = Row(up[10], "fireDamage"), [(2103, 1001)] = Row(up[10], "fireDamage"),
			[(2004, 1001)] = Row(up[11], "lightningDamage"), [(2104, 1001)] = Row(up[11], "lightningDamage"),
			[(7, 1001)] = 0 };	// an id of no weapon does nothing
		if (up[5] > 0) expected[(88, 1001)] = arrow * Row(up[5], "fire");	// a burn tick: the fire-arrow part
		foreach (var c in expected) {
			Kit.Data.cArrowType = c.Key.type;
			var m = Spawn(11, 0);
			float total = Kit.Data.enemyHP;
			m.SendMessage("hurtByWeapon", c.Key.weapon);
			Assert.True(Math.Abs(c.Value - Hurt(m)) < 0.01f, c.Key + ": " + Hurt(m) + " not " + c.Value);
			Assert.Equal(total - Hurt(m), Kit.Data.enemyHP, 2);
		}
		Kit.Clean();
	}
}
