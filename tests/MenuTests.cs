using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	[Fact] // title texts and map music; Start fades out and loads the level map
	public void TitleStartsTheGame()
	{
		Kit.Boot();
		Assert.Equal(Kit.Lang("gameStart"), Kit.Text("btnStart/Text"));
		Assert.Equal(Kit.Lang("moreGame"), Kit.Text("btnMore/Text"));
		Assert.Equal(Kit.Lang("rateReview"), Kit.Text("btnReview/Text"));
		Assert.Equal("map", Kit.Music);
		Driver.Click("btnStart");
		Driver.Wait(0.5f);
		Assert.Equal("Main Menu", Application.loadedLevelName);
		Assert.InRange(Kit.Get<PanelFade>().GetComponent<Image>().color.a, 0.2f, 0.8f);
		Driver.Wait(0.6f);
		Assert.Equal("LevelMenu", Application.loadedLevelName);
		Kit.Clean();
	}

	[Fact] // the toggles save "sound"/"sfx", stop or play the map music, and show the saved state after a restart
	public void TogglesSaveAndRestore()
	{
		Kit.Boot();
		Driver.Click("ToggleMusic");
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));
		Assert.Null(Kit.Music);
		Driver.Click("ToggleMusic");
		Assert.Equal(0, PlayerPrefs.GetInt("sound", -1));
		Assert.Equal("map", Kit.Music);
		Driver.Click("ToggleSfx");
		Assert.Equal(1, PlayerPrefs.GetInt("sfx"));
		Driver.Click("ToggleSfx");
		Assert.Equal(0, PlayerPrefs.GetInt("sfx", -1));
		Driver.Click("ToggleSfx");
		Driver.Click("ToggleMusic");
		Kit.Restart();
		var main = Kit.Get<PanelMain>();
		Assert.True(main.toggleMusic.isOn && main.toggleSFX.isOn);
		Kit.Enter();
		Driver.Click("btnUpgrade");
		Assert.Empty(AudioSource.Played);
		Kit.Clean();
	}

	[Fact] // More opens the store page, the leaderboard button asks Google Play, the shop opens each time
	public void TitleButtons()
	{
		Kit.Boot();
		Driver.Click("btnMore");
		Assert.StartsWith("http", Assert.Single(Application.OpenedUrls));
		Driver.Click("btnGC");
		Assert.Equal(new[] { "ShowLeaderBoardById LEADERBOARD_ID_00" }, GooglePlayManager.Instance.Calls);
		Driver.Click("btnShop");
		Assert.True(Kit.Shown("PanelBuy/bg"));
		Driver.Click("PanelBuy/btnClose");
		Driver.Wait(1.1f);
		Assert.False(Kit.Shown("PanelBuy"));
		Driver.Click("btnShop");
		Driver.Wait(1);
		Assert.Equal(Kit.Get<PanelBuy>().fDown, Kit.Find("PanelBuy/bg").transform.position.y, 2);
		Kit.Clean();
	}

	[Fact] // markers up to levelPassed open with their saved stars (summed), later ones locked; the player level shows
	public void MapShowsProgress()
	{
		Kit.LevelMenu("levelPassed", 2, "levelStars", "3_1_0_2", "myLevel", 7);
		foreach (var (n, stars) in new[] { (0, 3), (1, 1), (2, 0) }) {
			Assert.True(Kit.Shown("roadmark_" + n) && !Kit.Shown("lock_" + n));
			for (int s = 1; s <= 3; s++) Assert.Equal(s <= stars, Kit.Shown("stage_" + n + "/star" + s));
		}
		Assert.False(Kit.Shown("stage_3") || Kit.Shown("roadmark_3"));
		Assert.True(Kit.Shown("lock_3") && Kit.Shown("lock_10"));
		Assert.Equal("lv7", Kit.Text("txtMyLevel"));
		Assert.Equal(6, Kit.Data.myStar);
		Kit.Clean();
	}

	[Fact] // the saved page opens (clamped to the last), Next/Prev flip and hide at the ends, the page is saved
	public void PagesFlipAndReopen()
	{
		Kit.LevelMenu("currentLevelPannel", 9);
		Assert.True(Kit.Shown("levelPannel4") && Kit.Shown("btnPrev") && !Kit.Shown("btnNext"));
		for (int page = 3; page >= 0; page--) {
			Driver.Click("btnPrev");
			Assert.True(Kit.Shown("levelPannel" + page) && !Kit.Shown("levelPannel" + (page + 1)));
		}
		Assert.True(!Kit.Shown("btnPrev") && Kit.Shown("btnNext"));
		Driver.Click("btnNext");
		Assert.True(Kit.Shown("btnPrev") && Kit.Shown("btnNext"));
		Assert.Equal(1, PlayerPrefs.GetInt("currentLevelPannel"));
		Kit.Restart();
		Kit.Enter();
		Assert.True(Kit.Shown("levelPannel1") && !Kit.Shown("levelPannel0"));
		Kit.Clean();
	}

	[Theory] // the map is rescaled only on screens narrower than 1.75
	[InlineData(1260, 720, 2.5f, 2.5f)]
	[InlineData(1259, 720, 2.812f, 2.97f)]
	public void MapFitsTheScreen(int width, int height, float x, float y)
	{
		Kit.Boot();
		Screen.SetResolution(width, height, false);
		Kit.Enter();
		var scale = Kit.Find("levelmap").transform.localScale;
		Assert.Equal(x, scale.x, 3);
		Assert.Equal(y, scale.y, 3);
	}

	[Fact] // tapping an open marker pulses it, plays stage_select, fades and loads the game at that stage
	public void TapOpenMarkerLoadsStage()
	{
		Kit.LevelMenu("levelPassed", 3);
		var mark = Kit.Find("roadmark_2").transform;
		Driver.TapOn("roadmark_2");
		Driver.Wait(0.3f);
		Assert.InRange(mark.localScale.x, 1.8f, 2f);
		Driver.Wait(0.32f);
		Assert.Equal(1f, mark.localScale.x, 3);
		Assert.Equal("stage_select", AudioSource.Played.Last());
		Assert.True(Kit.Data.cLevel == 2 && Kit.Data.strPrevScene == "LevelMenu");
		Kit.Clean();
		Driver.Wait(1.1f);
		Assert.Equal("game", Application.loadedLevelName);
		Assert.Equal(2, Kit.Data.cLevel);
	}

	[Fact] // a locked marker, or any marker while a panel holds the map lock, ignores taps
	public void TapIgnoredWhenLocked()
	{
		Kit.LevelMenu("levelPassed", 1);
		var at = Camera.main.WorldToScreenPoint(Kit.Find("lock_2").transform.position);
		Driver.Tap(at.x, at.y);
		Driver.Click("btnHero");
		Driver.TapOn("roadmark_1");
		Driver.Wait(0.3f);
		Assert.Equal(1f, Kit.Find("roadmark_1").transform.localScale.x);
		Driver.Wait(2);
		Assert.Equal("LevelMenu", Application.loadedLevelName);
		Assert.DoesNotContain("stage_select", AudioSource.Played);
		Assert.Equal(-1, Kit.Data.cLevel);
		Kit.Clean();
	}

	[Theory] // Continue plays the last passed stage, Back returns to the title
	[InlineData("btnConti", "game", 4)]
	[InlineData("btnBack", "Main Menu", -1)]
	public void ContinueAndBack(string button, string scene, int level)
	{
		Kit.LevelMenu("levelPassed", 4);
		Driver.Click(button);
		Driver.Wait(1.1f);
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.Equal(level, Kit.Data.cLevel);
	}

	[Fact] // after the first clear the review panel shows once; rating opens the store page
	public void ReviewPanelShowsOnce()
	{
		Kit.LevelMenu("reviewPopup", 1);
		Assert.True(Kit.Shown("PanelReview"));
		Driver.Click("btnRate");
		Assert.StartsWith("http", Assert.Single(Application.OpenedUrls));
		Driver.Click("PanelReview/btnClose");
		Assert.False(Kit.Shown("PanelReview"));
		Kit.Restart();
		Kit.Enter();
		Assert.False(Kit.Shown("PanelReview"));
		Kit.Clean();
	}

	[Fact] // the gold and rune counters show the saved values and follow a purchase
	public void CountersFollowSavedValues()
	{
		Kit.LevelMenu("gold", 1234, "rune", 56);
		Assert.Equal("1234", Kit.Text("txtGold"));
		Assert.Equal("56", Kit.Text("txtRune"));
		Driver.Click("btnUpgrade");
		Driver.Click("PanelUpgrade/btnUpgrade");
		Driver.Wait(0.2f);
		Assert.Equal((1234 - int.Parse(Kit.Row("csv/skill", 1)[1])).ToString(), Kit.Text("txtGold"));
		Kit.Clean();
	}
}
