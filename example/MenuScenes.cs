// The start's two menu scenes, "Main Menu" and "LevelMenu", built in code: the objects, components,
// field references and button wiring their scripts look up. The scripts do the rest.
using System;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

static class MenuScenes
{
	// First stage of each level-map page, and one past the last stage (57 stages, 0-56).
	static readonly int[] PageStarts = { 0, 11, 24, 34, 45, 57 };

	// Title screen: camera (map music), PanelMain with its buttons and toggles, the shop, the fade.
	public static void BuildMainMenu()
	{
		MakeCamera().gameObject.Add<MainCamera>();
		var canvas = Make("Canvas");
		var main = Make("PanelMain", canvas);
		var pm = main.Add<PanelMain>();
		pm.titleEN = MakeImage("titleEN", main, "titleEN", 0, 3).gameObject;
		pm.titleCN = MakeImage("titleCN", main, "titleCN", 0, 3).gameObject;
		pm.btnStart = Label(MakeLabelButton("btnStart", main, pm.OnClick, "", 0, 0));
		pm.btnMore = Label(MakeLabelButton("btnMore", main, pm.OnClick, "", 0, -1.2f));
		pm.btnReview = Label(MakeLabelButton("btnReview", main, pm.OnClick, "", 0, -2.4f));
		MakeButton("btnShop", main, pm.OnClick, -7, -4);
		MakeButton("btnGC", main, pm.OnClick, -5.5f, -4);
		pm.toggleMusic = MakeToggle("ToggleMusic", main, pm.OnToggle, 5.5f, -4);
		pm.toggleSFX = MakeToggle("ToggleSfx", main, pm.OnToggle, 7, -4);
		pm.panelShop = BuildPanelBuy(canvas);
		pm.panelFade = BuildPanelFade(canvas);
	}

	// Level map: "UICAM" with LevelMenu, the map and its five pages of stage markers, the buttons,
	// the gold/rune counters and every panel the map opens, topmost last.
	public static void BuildLevelMenu()
	{
		Make("GameManager").Add<GameManager>().gameObject.Add<AndroidAdMobBanner>();
		MakeCamera().gameObject.Add<MainCamera>();
		var lm = Make("UICAM").Add<LevelMenu>();
		MakeSprite("levelmap", null).transform.localScale = new Vector3(2.5f, 2.5f, 1);
		lm.levelPannels = new GameObject[PageStarts.Length - 1];
		for (int page = 0; page < lm.levelPannels.Length; page++) {
			var pannel = lm.levelPannels[page] = Make("levelPannel" + page);
			for (int n = PageStarts[page]; n < PageStarts[page + 1]; n++) {
				int i = n - PageStarts[page];
				BuildMarker(pannel, n, -6 + i % 5 * 3f, 3 - i / 5 * 2.5f);
			}
		}

		var canvas = Make("Canvas");
		lm.txtMyLevel = MakeText("txtMyLevel", canvas, "", -7, 4.3f);
		foreach (var (name, x, y) in new[] { ("btnBack", -8f, -4.3f), ("btnConti", 7.5f, -4.3f), ("btnUpgrade", -3f, -4.3f),
				("btnHero", -1.5f, -4.3f), ("btnShop", 0f, -4.3f), ("btnPrev", -8.2f, 0f), ("btnNext", 8.2f, 0f) })
			MakeButton(name, canvas, lm.OnClick, x, y);
		lm.btnNext = canvas.Child("btnNext");
		lm.btnPrev = canvas.Child("btnPrev");
		foreach (var (key, x) in new[] { ("gold", 2f), ("rune", 5f) }) {
			MakeText("txt" + Title(key), canvas, "", x, 4.3f).gameObject.Add<TextToData>().strKey = key;
			MakeButton("btnAdd" + Title(key), canvas, _ => lm.ShowPanelBuy(), x + 1.2f, 4.3f);
		}
		var review = lm.panelReview = Make("PanelReview", canvas).Active(false);
		MakeButton("btnRate", review, _ => lm.OpenUrl(ReviewUrl), -1, 0);
		MakeCloseButton("btnClose", review, review, 1, 0);

		var upgrade = lm.panelUpgrade = Make("PanelUpgrade", canvas).Active(false);
		var hero = lm.panelHero = Make("PanelHero", canvas).Active(false);
		var itemShop = lm.panelShop = Make("PanelItemShop", canvas).Active(false);
		var coin1 = Make("PanelNotEnoughCoin1", canvas).Active(false);
		var coin2 = Make("PanelNotEnoughCoin2", canvas).Active(false);
		var buy = lm.pannelBuy = BuildPanelBuy(canvas);
		lm.panelFade = BuildPanelFade(canvas);

		var pu = FillPanelUpgrade(upgrade);
		pu.panelNotEnoughCoin = coin1;
		pu.panelConfirmReset = BuildPanelReset(upgrade, coin1, upgrade);
		var ph = FillPanelHero(hero);
		ph.panelNotEnoughCoin = coin2;
		ph.panelConfirmReset = BuildPanelReset(hero, coin1, hero);
		var ps = FillPanelItemShop(itemShop);
		ps.panelNotEnoughCoin = coin1;
		ps.panelBuy = buy;
		FillNotEnoughCoin(coin1, buy);
		FillNotEnoughCoin(coin2, buy);
	}

	const string ReviewUrl = "http://itunes.apple.com/WebObjects/MZSearch.woa/wa/search?submit=seeAllLockups&media=software&entity=software&term=xxxxxx";

	static string Title(string s) { return char.ToUpper(s[0]) + s.Substring(1); }

	// The Text label of a button made by MakeLabelButton.
	static Text Label(GameObject button) { return button.Child("Text").GetComponent<Text>(); }

	// Stage n: holder "stage_n" (hidden while locked) with the marker "roadmark_n" (sprite, collider,
	// TouchLevel, LevelButton; objButtonOn is the marker itself) and its stars "star1".."star3";
	// beside the holder, the locked sign "lock_n" (objButtonOff).
	static void BuildMarker(GameObject pannel, int n, float x, float y)
	{
		var holder = Make("stage_" + n, pannel, x, y);
		var mark = MakeSprite("roadmark_" + n, holder, "roadmark").gameObject;
		AddBox(mark);
		mark.Add<TouchLevel>();
		var lb = mark.Add<LevelButton>();
		lb.objButtonOn = mark;
		lb.objButtonOff = MakeSprite("lock_" + n, pannel, "roadmark_lock", x, y).gameObject;
		lb.objButtonStar = new GameObject[3];
		for (int s = 0; s < 3; s++) lb.objButtonStar[s] = MakeSprite("star" + (s + 1), holder, "star", (s - 1) * 0.4f, 0.6f).gameObject;
	}

	// Full-screen black Image with PanelFade, active (scripts fade it out on Start).
	static GameObject BuildPanelFade(GameObject canvas)
	{
		var fade = MakeImage("PanelFade", canvas);
		fade.color = Color.black;
		fade.gameObject.Add<PanelFade>();
		return fade.gameObject;
	}

	// The purchase panel (inactive): bg with the gold and rune tabs, eight packs, the free-coin offer.
	static GameObject BuildPanelBuy(GameObject canvas)
	{
		var panel = Make("PanelBuy", canvas).Active(false);
		var pb = panel.Add<PanelBuy>();
		pb.fDown = 0;
		pb.fUp = 15;
		var bg = MakeImage("bg", panel, "shopbg").gameObject;
		MakeButton("btnGoldShop", bg, _ => pb.OnGoldShop(), -2, 3.5f);
		MakeButton("btnRuneShop", bg, _ => pb.OnRuneShop(), 2, 3.5f);
		pb.goldShop = Make("goldShop", bg);
		pb.runeShop = Make("runeShop", bg).Active(false);
		string[] packs = { "1000", "3000", "10000", "50000", "tier 1", "tier 2", "tier 3", "tier 4" };
		for (int i = 0; i < 8; i++) {
			int n = i;
			MakeLabelButton("btnBuy" + i, i < 4 ? pb.goldShop : pb.runeShop, _ => pb.OnBuy(n), packs[i], -4.5f + i % 4 * 3, 0);
		}
		MakeButton("btnFree", bg, _ => pb.OnFree(), 0, -3);
		MakeButton("btnClose", bg, _ => pb.OnClose(), 6, 3.5f);
		var free = pb.panelFreeCoin = Make("panelFreeCoin", panel).Active(false);
		MakeCloseButton("btnClose", free, free, 3, 2);
		return panel;
	}

	// Skill book: bg (starts up at y 15; LevelMenu slides it down) with the 4×3 grid
	// bg/<row>/<col> (iconframe/icon, lock, level/Text), the detail texts and icons, the buttons.
	static PanelUpgrade FillPanelUpgrade(GameObject panel)
	{
		var pu = panel.Add<PanelUpgrade>();
		var bg = MakeImage("bg", panel, "magicbookbg", 0, 15).gameObject;
		pu.titleTxt = MakeText("titleTxt", bg, "", 0, 3.5f);
		for (int r = 1; r <= 4; r++) {
			var row = Make(r.ToString(), bg, -6, 2.5f - r * 1.3f);
			for (int c = 1; c <= 3; c++) {
				var cell = MakeButton(c.ToString(), row, pu.OnTouchIcon, c * 1.3f, 0);
				MakeImage("icon", MakeImage("iconframe", cell, "iconframe").gameObject, "skill" + ((r - 1) * 3 + c));
				MakeImage("lock", cell, "lock");
				MakeText("Text", MakeImage("level", cell, "level", 0, -0.5f).gameObject);
			}
		}
		pu.objCurIcon = bg.Child("1/1");
		var detail = pu.Detail = Make("Detail", bg, 3, 0);
		pu.DetailIcons = new GameObject[12];
		for (int i = 0; i < 12; i++) pu.DetailIcons[i] = MakeImage("detailIcon" + (i + 1), detail, "skill" + (i + 1), 0, 2).gameObject;
		pu.txtName = MakeText("txtName", detail, "", 0, 1);
		pu.txtTip = MakeText("txtTip", detail, "", 0, 0);
		pu.txtStat = MakeText("txtStat", detail, "", 0, -1);
		pu.txtGoldPrice = MakeText("txtGoldPrice", detail, "", 0, -2);
		pu.txtUpgrade = Label(MakeLabelButton("btnUpgrade", bg, pu.OnClick, "", 3, -3));
		MakeButton("btnReset", bg, pu.OnClick, 0, -3.5f);
		pu.btnCloseTxt = Label(MakeLabelButton("btnClose", bg, pu.OnClick, "", 6, 3.5f));
		pu.checkMark = MakeImage("checkMark", bg, "checkMark").transform;
		pu.effect = Park(MakeSprite("levelupEffect", panel).gameObject);
		return pu;
	}

	// Hero screen: bg (starts at y 15) with containerbg/<row>/<col> (icon, lock, nstar/Text), the
	// detail, the buttons and the level-up effect template (two children, the second a particle
	// emitter).
	static PanelHero FillPanelHero(GameObject panel)
	{
		var ph = panel.Add<PanelHero>();
		var bg = MakeImage("bg", panel, "herobg", 0, 15).gameObject;
		ph.titleTxt = MakeText("titleTxt", bg, "", 0, 3.5f);
		var container = Make("containerbg", bg, -6, 0);
		ph.containerbg = container.transform;
		for (int r = 1; r <= 4; r++) {
			var row = Make(r.ToString(), container, 0, 2.5f - r * 1.3f);
			for (int c = 1; c <= 3; c++) {
				var cell = MakeButton(c.ToString(), row, ph.OnTouchIcon, c * 1.3f, 0);
				MakeImage("icon", cell, "hero" + ((r - 1) * 3 + c));
				MakeImage("lock", cell, "lock");
				MakeText("Text", MakeImage("nstar", cell, "nstar", 0, -0.5f).gameObject);
			}
		}
		ph.objCurHero = container.Child("1/1");
		var detail = ph.Detail = Make("Detail", bg, 3, 0);
		ph.DetailIcon = MakeImage("DetailIcon", detail, null, 0, 2);
		ph.txtHeroName = MakeText("txtHeroName", detail, "", 0, 1);
		ph.txtAttNum = MakeText("txtAttNum", detail, "", 0, 0);
		ph.txtHPNum = MakeText("txtHPNum", detail, "", 0, -0.7f);
		ph.txtMoveNum = MakeText("txtMoveNum", detail, "", 0, -1.4f);
		var levelUp = MakeLabelButton("btnLevelUp", bg, ph.OnClick, "", 3, -3);
		ph.btnLevelupTxt = Label(levelUp);
		ph.btnLevelupPriceTxt = MakeText("txtPrice", levelUp, "", 0, -0.4f);
		ph.btnConfirm = MakeLabelButton("btnConfirm", bg, ph.OnClick, "", 5, -3);
		MakeButton("btnReset", bg, ph.OnClick, 0, -3.5f);
		ph.btnCloseTxt = Label(MakeLabelButton("btnClose", bg, ph.OnClick, "", 6, 3.5f));
		ph.checkMark = MakeImage("checkMark", bg, "checkMark").transform;
		var effect = ph.effect = Park(Make("levelupEffect", panel));
		MakeSprite("glow", effect);
		Make("particle", effect).Add<ParticleEmitter>();
		return ph;
	}

	// Battle bonus shop: bg (starts at y 15) with rows selbg0..3 (texts, and btnPlus/btnMinus two
	// levels down under "btns", where OnClick reads the row), btnOK with its label, btnAddCoin, txtCoin.
	static PanelItemShop FillPanelItemShop(GameObject panel)
	{
		var ps = panel.Add<PanelItemShop>();
		var bg = MakeImage("bg", panel, "itemshopbg", 0, 15).gameObject;
		ps.strenTitle = MakeText("strenTitle", bg, "", 0, 3.5f);
		for (int k = 0; k < 4; k++) {
			var sel = MakeImage("selbg" + k, bg, "selbg", 0, 2.2f - k * 1.3f).gameObject;
			typeof(PanelItemShop).GetField("stren" + k).SetValue(ps, MakeText("stren" + k, sel, "", -2, 0));
			typeof(PanelItemShop).GetField("strenCoin" + k).SetValue(ps, MakeText("strenCoin" + k, sel, "", 2, 0));
			var btns = Make("btns", sel, 4, 0);
			MakeButton("btnMinus", btns, ps.OnClick, 0, 0);
			MakeButton("btnPlus", btns, ps.OnClick, 1, 0);
		}
		ps.txtCoin = MakeText("txtCoin", bg, "", -2, -3.5f);
		MakeButton("btnAddCoin", bg, ps.OnClick, -1, -3.5f);
		MakeLabelButton("btnOK", bg, ps.OnClick, "", 3, -3.5f);
		return ps;
	}

	// A reset confirmation (inactive) inside owner, which gets "refresh" after a paid reset.
	static GameObject BuildPanelReset(GameObject owner, GameObject notEnoughCoin, GameObject refreshed)
	{
		var panel = Make("PanelReset", owner).Active(false);
		var pr = panel.Add<PanelReset>();
		var bg = MakeImage("bg", panel, "popupbg").gameObject;
		pr.askReset = MakeText("askReset", bg, "", 0, 1);
		pr.resetTip = MakeText("resetTip", bg, "", 0, 0);
		pr.confirm = Label(MakeLabelButton("btnConfirm", bg, pr.OnClick, "", -1.5f, -1.5f));
		pr.cancel = Label(MakeLabelButton("btnCancel", bg, pr.OnClick, "", 1.5f, -1.5f));
		pr.notEnoughtCoin = notEnoughCoin;
		pr.panelUpgrade = refreshed;
		return panel;
	}

	// "Not enough coin" popups: bg/title, bg/tip1 (tip for the first), bg/btnConfirm (btnGetCoin for
	// the first) leading to the purchase panel, and a close button.
	static void FillNotEnoughCoin(GameObject panel, GameObject panelBuy)
	{
		var bg = MakeImage("bg", panel, "popupbg").gameObject;
		var title = MakeText("title", bg, "", 0, 1);
		var first = panel.name.EndsWith("1");
		var tip = MakeText(first ? "tip" : "tip1", bg, "", 0, 0);
		var button = MakeLabelButton(first ? "btnGetCoin" : "btnConfirm", bg, null, "", 0, -1.5f);
		MakeCloseButton("btnClose", bg, panel, 2.5f, 1.5f);
		if (first) {
			var p1 = panel.Add<PanelNotEnoughCoin1>();
			(p1.panelBuy, p1.title, p1.tip, p1.btnGetCoin) = (panelBuy, title, tip, Label(button));
			OnClick(button, _ => p1.OnClick());
		} else {
			var p2 = panel.Add<PanelNotEnoughCoin2>();
			p2.panelBuy = panelBuy;
			OnClick(button, _ => p2.OnClick());
		}
	}
}
