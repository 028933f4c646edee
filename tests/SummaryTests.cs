// Issue 6: pause, settings, tutorial and the summary screen, through the "game" scene.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SummaryTests
{
	// Attack power and attack speed at level 10: stage 1's zombies fall to the archer in one or two arrows.
	const string Strong = "0_10_10#0_0_0#0_0_0#0_0_0";

	static int Pref(string key) { return PlayerPrefs.GetInt(key, -1); }

	// The player aims at the monster nearest the wall (a tap on it, every 0.2 s) until the summary is up
	// (or until says so); returns the play time at that frame, which the summary shows.
	static int Fight(Func<bool> until = null)
	{
		for (int f = 0; f < 6000 && !Kit.Shown("PanelGameOver") && until?.Invoke() != true; f++) {
			var e = GameObject.FindGameObjectsWithTag("enemy").OrderBy(g => g.transform.position.x).FirstOrDefault();
			var p = e == null ? Vector3.zero : Camera.main.WorldToScreenPoint(e.transform.position);
			if (f % 10 == 0 && e != null) Driver.Tap(p.x, p.y); else Driver.Wait(0.02f);
		}
		int time = Kit.Data.timeelaspe;
		if (until == null) Assert.True(Kit.Data.isWin && Kit.Shown("PanelGameOver"), "no win");
		return time;
	}

	// A monster's blow on the wall (the message EnemyBase.attack sends), then one frame.
	static void Hurt(float damage)
	{
		Kit.Find("wallhitarea").SendMessage("hurt", new[] { damage, 0, 0 });
		Driver.Wait(0.02f);
	}

	// What stage's monsters are worth in all (one type per lane cell, min = max): kills, coin, score, exp.
	static int[] Worth(int stage)
	{
		return Kit.Csv("csv/stage" + stage).SelectMany(r => Enumerable.Range(0, 4).Where(l => r[1 + 5 * l] != "0")
			.Select(l => (m: Kit.Row("csv/monster", r[1 + 5 * l]), n: int.Parse(r[3 + 5 * l]) * int.Parse(r[4 + 5 * l]))))
			.Aggregate(new int[4], (s, x) => new[] { s[0] + x.n, s[1] + x.n * int.Parse(x.m[6]), s[2] + x.n * int.Parse(x.m[5]), s[3] + x.n * int.Parse(x.m[8]) });
	}

	static string[] Shown(params string[] labels) { return labels.Select(Kit.Text).ToArray(); }

	static bool[] Stars() { return Enumerable.Range(1, 3).Select(i => Kit.Shown("starContainer/star" + i)).ToArray(); }

	[Fact] // pause stops the game under its localized texts; resume goes on; retry reloads "game"; level select loads the map
	public void PauseStopsAndLeaves()
	{
		Kit.Game(2);
		Driver.Click("btnpause");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(new[] { Kit.Lang("pauseTitle"), Kit.Lang("btnResume"), Kit.Lang("btnRetry"), Kit.Lang("btnLevelMenu") },
			Shown("pauseTitle", "btnResume/Text", "btnRetry/Text", "btnLevel/Text"));
		int t = Kit.Data.timeelaspe;
		Driver.Wait(2);
		Assert.Equal(t, Kit.Data.timeelaspe);
		Driver.Click("btnResume");
		Assert.False(Kit.Shown("PanelPause"));
		Driver.Wait(1.1f);
		Assert.True(Kit.Data.timeelaspe > t);
		var ui = Kit.Get<GameUI>();
		Driver.Click("btnpause");
		Driver.Click("btnRetry");
		Driver.Wait(1.1f);
		Assert.True(ui == null && Kit.Get<GameUI>() != null && Application.loadedLevelName == "game");
		Assert.Equal(1, Time.timeScale);
		Driver.Wait(1.1f);
		Driver.Click("btnpause");
		Driver.Click("btnLevel");
		Driver.Wait(1.1f);
		Assert.Equal("LevelMenu", Application.loadedLevelName);
		Kit.Clean();
	}

	[Fact] // stage 1's tutorial stops the game until closed; settings slide in and stop the game, switch and save
	       // music and effects, slide out and resume; the tutorial button resumes and shows the tutorial; level select leaves
	public void SettingsAndTutorial()
	{
		Kit.Play(1);
		Driver.Wait(1.6f);
		Assert.True(Kit.Shown("PanelTutor") && Time.timeScale == 0);
		Driver.Click("btnTutorClose");
		Assert.True(!Kit.Shown("PanelTutor") && Time.timeScale == 1);

		Driver.Click("btnsetting");
		Assert.Equal(0, Time.timeScale);
		Driver.Wait(1);
		Assert.Equal(1f, Kit.Find("PanelSetting/bg").transform.position.y);
		Assert.Equal(new[] { "setting", "setMusic", "setSfx", "btnResume", "btnTutorial", "btnLevelMenu" }.Select(Kit.Lang),
			Shown("setTitle", "setMusic", "setSfx", "btnResume/Text", "btnTutor/Text", "btnLevel/Text"));
		Driver.Click("musicoff");
		Assert.True(Kit.Music == null && Pref("sound") == 1);
		Driver.Click("musicon");
		Assert.True(Kit.Music == "mode_defense" && Pref("sound") == 0);
		Driver.Click("sfxoff");
		Assert.Equal(1, Pref("sfx"));
		int played = AudioSource.Played.Count;
		Driver.Click("btnResume");
		Driver.Wait(0.5f);
		Assert.Equal(0, Time.timeScale);
		Driver.Wait(0.6f);
		Assert.True(!Kit.Shown("PanelSetting") && Time.timeScale == 1);
		Assert.DoesNotContain("menuclose", AudioSource.Played.Skip(played));

		Driver.Click("btnsetting");
		Driver.Wait(1);
		Driver.Click("sfxon");
		Assert.Equal(0, Pref("sfx"));
		Driver.Click("btnTutor");
		Driver.Wait(1.1f);
		Assert.True(!Kit.Shown("PanelSetting") && Kit.Shown("PanelTutor") && Time.timeScale == 1);
		Assert.Contains("menuclose", AudioSource.Played.Skip(played));
		Driver.Click("btnTutorClose");
		Assert.True(!Kit.Shown("PanelTutor") && Time.timeScale == 1);

		Driver.Click("btnsetting");
		Driver.Click("btnLevel");
		Driver.Wait(1.1f);
		Assert.Equal("LevelMenu", Application.loadedLevelName);
		Kit.Clean();
	}

	[Fact] // on a boss stage, music switched back on plays the boss track
	public void MusicOnPlaysTheBossTrack()
	{
		Kit.Game(5, "sound", 1);
		Assert.Null(Kit.Music);
		Driver.Click("btnsetting");
		Driver.Click("musicon");
		Assert.Equal("defense_boss_stage", Kit.Music);
		Kit.Clean();
	}

	[Fact] // a won stage at full life: localized labels, three stars, the stage's csv counts and rewards, first-clear
	       // progress and the best score saved and submitted; the game stops once the panel is in
	public void WinSummary()
	{
		Kit.Game(1, "gold", 100, "cExp", 20, "upstates", Strong);
		int[] worth = Worth(1);
		int t = Fight(), shots = Kit.Data.nShoot, score = worth[2] - t;
		Driver.Wait(0.02f);
		Assert.Equal(new[] { "summary", "missionAcc", "totalShoot", "timeUsed", "totalKill", "coinGet", "totalScore", "btnRetry", "btnOK" }.Select(Kit.Lang),
			Shown("panelTitle", "txt_title", "txt_totalbuild", "txt_timeused", "txt_totalkilled", "txt_coin", "txt_totalscore", "btnleft/Text", "btnright/Text"));
		Assert.Equal(new[] { shots.ToString(), t + "s", worth[0].ToString(), worth[1].ToString(), score.ToString() },
			Shown("txt_totalArrowNum", "txt_timeusedNum", "txt_totalkilledNum", "txt_CoinNum", "txt_totalscoreNum"));
		Assert.True(Kit.Shown("txtImageClear") && !Kit.Shown("txtImageDefeat"));
		Assert.Equal(1, Time.timeScale);
		Driver.Wait(2);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(2f, Kit.Find("PanelGameOver/_bg").transform.position.y);
		Assert.Equal(new[] { true, true, true }, Stars());
		Assert.Equal(Vector3.one, Kit.Find("starContainer/star3").transform.localScale);
		Assert.Equal(new[] { 100 + worth[1], 20 + worth[3], 1, 3, 1, 1 },
			new[] { "gold", "cExp", "myLevel", "ClearedLevelStar0", "levelPassed", "reviewPopup" }.Select(Pref));
		Assert.StartsWith("3_0_", PlayerPrefs.GetString("levelStars"));
		int best = Math.Max(0, score);
		Assert.StartsWith(best + "_0_", PlayerPrefs.GetString("levelscore"));
		Assert.Equal("SubmitScoreById LEADERBOARD_ID_00 " + best, GooglePlayManager.Instance.Calls.Last());
		Kit.Clean();
	}

	[Theory] // stars by the share of life left; each boundary takes the lower branch: 0.85 → two, 0.7 → one, 0.5 → none
	[InlineData(0.85, 2)]
	[InlineData(0.7, 1)]
	[InlineData(0.5, 0)]
	public void StarsByLifeLeft(double share, int stars)
	{
		Kit.Game(1, "upstates", Strong);
		float max = Kit.Data.maxLife;
		Assert.Equal(Kit.Row("csv/level", 1)[2], max.ToString());
		Hurt(max - (float)Math.Round(max * share));
		Fight();
		Driver.Wait(2);
		Assert.Equal(Enumerable.Range(1, 3).Select(i => i <= stars), Stars());
		Assert.Equal(stars, Pref("ClearedLevelStar0"));
		Assert.StartsWith(stars + "_", PlayerPrefs.GetString("levelStars"));
		Kit.Clean();
	}

	[Fact] // a replay of a passed stage shows and pays a third of the gold, keeps progress and a better saved score
	public void ReplayPaysAThird()
	{
		Kit.Game(1, "levelPassed", 3, "gold", 100, "levelscore", "500_7", "upstates", Strong);
		int third = Worth(1)[1] / 3;
		Fight();
		Driver.Wait(1.1f);
		Assert.Equal(third.ToString(), Kit.Text("txt_CoinNum"));
		Assert.True(Pref("levelPassed") == 3 && Pref("reviewPopup") == -1);
		Assert.StartsWith("500_7_0_", PlayerPrefs.GetString("levelscore"));
		Assert.Equal("SubmitScoreById LEADERBOARD_ID_00 500", GooglePlayManager.Instance.Calls.Last());
		Assert.Equal(100 + third, Pref("gold"));	// PanelGameOver adds the full gold before refreshView takes the third
		Kit.Clean();
	}

	[Fact] // the first clear of stage 34 (last of a map page): the next page saved, levelReached 34 → 35 (levelReached2
	       // only from 34), and its gold, above 1000, capped to 1001-1199
	public void FirstClearOfStage34()
	{
		Kit.Game(34, "gold", 100, "levelReached", 34, "levelReached2", 20);
		// Lanes take 108 s: each monster, once started, falls (hurt as arrows do); the last one's death checks the win.
		for (int f = 0; f < 300 && !Kit.Shown("PanelGameOver"); f++) {
			var started = GameObject.FindGameObjectsWithTag("enemy");
			Driver.Wait(0.5f);
			foreach (var e in started) if (e != null) e.SendMessage("hurt", 100000f);
		}
		Driver.Wait(1.1f);
		Assert.True(Kit.Data.isWin);
		int coin = int.Parse(Kit.Text("txt_CoinNum"));
		Assert.InRange(coin, 1001, 1199);
		Assert.Equal(new[] { 100 + coin, 3, 35, 20, 34 },
			new[] { "gold", "currentLevelPannel", "levelReached", "levelReached2", "levelPassed" }.Select(Pref));
		Kit.Clean();
	}

	[Fact] // a defeat: "missionFail", the defeat image, no stars, no gold shown or paid, no progress
	public void DefeatSummary()
	{
		Kit.Game(2, "gold", 100, "upstates", Strong);
		Fight(() => Kit.Data.levelGold > 0);
		Hurt(Kit.Data.life);
		Driver.Wait(1.1f);
		Assert.Equal(Kit.Lang("missionFail"), Kit.Text("txt_title"));
		Assert.True(Kit.Shown("txtImageDefeat") && !Kit.Shown("txtImageClear"));
		Assert.Equal(new[] { false, false, false }, Stars());
		Assert.Equal("0", Kit.Text("txt_CoinNum"));
		Assert.Equal(new[] { 100, 1, -1 }, new[] { "gold", "levelPassed", "ClearedLevelStar1" }.Select(Pref));
		Kit.Clean();
	}

	[Fact] // btnleft replays "game" through the fade, fresh (the win is not carried: a defeat then reads "missionFail");
	       // btnright goes through the fade to the level map
	public void SummaryButtons()
	{
		Kit.Game(1, "upstates", Strong);
		Fight();
		Driver.Wait(1.1f);
		var ui = Kit.Get<GameUI>();
		Driver.Click("btnleft");
		Assert.True(!Kit.Shown("PanelGameOver") && Kit.Shown("PanelFade"));
		Driver.Wait(0.5f);
		Assert.True(ui != null);
		Driver.Wait(0.6f);
		Assert.True(ui == null && Kit.Get<GameUI>() != null && Application.loadedLevelName == "game");
		Assert.True(!Kit.Data.isWin && Kit.Data.enemyKilled == 0 && Kit.Data.levelGold == 0);
		Driver.Wait(1.6f);
		Driver.Click("btnTutorClose");
		Hurt(Kit.Data.life);
		Driver.Wait(1.1f);
		Assert.Equal(Kit.Lang("missionFail"), Kit.Text("txt_title"));
		Driver.Click("btnright");
		Driver.Wait(0.5f);
		Assert.Equal("game", Application.loadedLevelName);
		Driver.Wait(0.6f);
		Assert.Equal("LevelMenu", Application.loadedLevelName);
		Kit.Clean();
	}
}
