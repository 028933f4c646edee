// The "game" scene built in code: the wall with the archer, the play field, the spawner, the HUD and
// its panels, and the templates the scripts clone by name (monsters, heroes, arrows, spells, effects),
// parked out of play. The scripts do the rest.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

static class GameScene
{
	// Monster templates: csv/monster's prefab names, their class, collider size.
	static readonly (string name, Type script, float size)[] Monsters = {
		("zombie", typeof(zombieLv1), 1), ("bat", typeof(Bat), 0.8f), ("zombie2", typeof(zombieLv2), 1),
		("harpooner", typeof(Harpooner), 1), ("dogman", typeof(dogman), 1), ("exploder", typeof(Exploder), 1),
		("snake", typeof(snake), 0.8f), ("shielderman", typeof(shielderman), 1.2f), ("witcher", typeof(Witcher1), 1),
		("chomper", typeof(Chomper), 1.2f), ("sherembig", typeof(sherembig), 1.4f), ("sheremsmall", typeof(sheremsmall), 0.6f),
		("pig", typeof(Pig), 1), ("boss_eye", typeof(Boss_Eye), 2), ("boss_snowman", typeof(Boss_Snowman), 2),
		("small_eye", typeof(Boss_EyeSmall), 0.6f), ("snowmansmall", typeof(snowmansmall), 0.8f) };

	// Hero templates: csv/hero's prefab names and their class.
	static readonly (string name, Type script)[] Heroes = {
		("hero1", typeof(Hero1)), ("hero2", typeof(Hero2)), ("hero3", typeof(Hero3)), ("hero4", typeof(Hero4)),
		("hero5", typeof(Hero5)), ("hero6", typeof(Hero6)), ("hero7", typeof(Hero7)), ("hero8", typeof(Hero8)),
		("archer1", typeof(Archer1)), ("soldier1", typeof(Soldier1)), ("wizard1", typeof(Wizard1)) };

	// Spell, projectile and effect templates: name, script (none: a plain sprite), trigger box size (0:
	// none), a kinematic Rigidbody2D (the scripts make the clone dynamic to throw it).
	static readonly (string name, Type script, float box, bool body)[] Effects = {
		("bloodeffect", null, 0, false), ("esp", null, 0, false), ("magic_fire_small", typeof(FireMagicsmall), 0, false),
		("icemagic_1", typeof(IceMagic1), 1.2f, false), ("iceburg_ori", typeof(IceBurge1), 0.6f, false), ("iceburgdust_ori", null, 0, false),
		("magic_fire1", typeof(FireMagic), 0, false), ("magic_fireball", typeof(FireBall1), 1, false),
		("magic_thunder", typeof(ThunderMagic), 1, false), ("magic_storm", typeof(ThunderStorm), 1.2f, false),
		("explosion", null, 0, false), ("witherbullet", typeof(stone_witcher), 0.4f, false), ("witherbulleteff", null, 0, false),
		("acidori", typeof(stone_W), 0.4f, true), ("acideffect", null, 0, false), ("dust", null, 0, false), ("dustori", null, 0, false),
		("snowballsmall", typeof(stone_snow), 0.5f, true), ("snowExplode", null, 0, false), ("healparticle", null, 0, false),
		("laser", null, 0, false), ("hero1bullet", typeof(Hero1bullet), 0.4f, false), ("hero3bulleteffect", null, 0, false),
		("hero5bomb", typeof(Bomber), 0.4f, true), ("hero5bombeffect", null, 0, false), ("bomb", typeof(Bomber), 0.4f, true),
		("potionori", typeof(TouchItem), 0.6f, false) };

	public static void Build()
	{
		MakeCamera();
		var ground = Make("ground", null, 0, 0);
		AddBox(ground, 16, 9);
		var touch = ground.Add<TouchScreen>();
		touch.shootSound = Sound(ground, "shoot");
		MakeSprite("groundhigh", null, null, 0, 1);
		MakeSprite("aimer", null);
		Make("rpos", null, 5, -3.9f);
		var hero = MakeSprite("hero", null, null, -6.6f, 1.3f).gameObject;
		hero.Add<Animator>();
		Make("arrowpos", hero, 0.3f, 0.1f);
		var gen = Make("generator", null, 8.5f, -1.2f);
		gen.Add<LevelGenerator>();
		gen.Add<SupportGen>();
		var lup = Park(MakeSprite("congleveup", null).gameObject);
		lup.Add<Animator>();
		MakeSprite("congleveuptxt", lup);

		// The wall: its Animator plays "dead"; the hit area is what monsters find ahead and hurt.
		var wall = MakeSprite("wall", null, null, -6.8f, -0.5f).gameObject;
		wall.Add<Animator>();
		var hitArea = Make("wallhitarea", wall, 0.6f, 0).Tagged("Player");
		AddBox(hitArea, 1.2f, 4.5f);
		var w = hitArea.Add<Wall>();

		var canvas = Make("Canvas");
		var ui = canvas.Add<GameUI>();
		var hud = Make("hud", canvas);
		ui.emblemImage = MakeImage("emblem", hud, null, -7.2f, 4);
		ui.txtLV = MakeText("txtLV", hud, "", -6.3f, 4);
		ui.expBar = MakeImage("expBar", hud, "expbar", -5, 3.8f);
		ui.txtExp = MakeText("txtExp", hud, "", -5, 3.6f);
		w.hppbr = MakeImage("pbrhp", hud, "hpbar", -3, 4);
		w.txthp = MakeText("hearthpTxt", hud, "", -3, 3.8f);
		ui.stageText = MakeText("stageText", hud, "", 0, 4);
		ui.enemyHPBar = MakeImage("enemyHPBar", hud, "enemyhpbar", 3.5f, 4);
		ui.enemyHPText = MakeText("enemyHPText", hud, "", 3.5f, 3.8f);
		MakeButton("btnpause", hud, ui.OnClick, 6.4f, 4);
		MakeButton("btnsetting", hud, ui.OnClick, 7.3f, 4);
		// Emblem sprites: one per emblem name of csv/level.
		ui.emblemSprites = Resources.Load<TextAsset>("csv/level").text.Split('\n').Skip(1).Select(l => l.Split(','))
			.Where(c => c.Length > 4).Select(c => c[4].Trim()).Distinct().Select(n => new Sprite(n)).ToArray();
		var hpText = Park(MakeText("HpText", canvas).gameObject);
		hpText.Add<RectTransform>();
		hpText.Add<HpText>();

		// Hero buttons (nIndex 1000-1007): gauge, countdown, lock, price under its holder.
		for (int i = 1; i <= 8; i++) {
			var b = MakeButton("btnHero" + i, hud, null, -7.2f + (i - 1) * 0.8f, -3.9f);
			var sb = b.Add<SurppoterButton>();
			sb.nIndex = 999 + i;
			OnClick(b, _ => sb.CreateSuppoter());
			sb.coolTimeGaugeImage = MakeImage("gauge" + i, b, "gauge");
			sb.coolTimeText = MakeText("coolTime" + i, b);
			sb.objLock = MakeImage("lock" + i, b, "lock").gameObject.Active(false);
			sb.priceText = MakeText("price" + i, Make("pricebg" + i, b, 0, -0.4f));
		}

		// Spell slots: each "slotN" holds "lock" and the fill image magicN whose button casts.
		var right = Make("rightsection", hud);
		var rs = right.Add<RightSection>();
		for (int i = 1; i <= 3; i++) {
			var slot = Make("slot" + i, right, 2.8f + i * 1.1f, -3.9f);
			MakeImage("lock", slot, "lock");
			var fill = MakeButton("magic" + i, slot, g => rs.OnClick(g.GetComponent<Image>())).GetComponent<Image>();
			Set(rs, "magic" + i, fill);
			Set(rs, "magicTXT" + i, MakeText("magicTxt" + i, slot));
		}

		// Arrow choice: the left frame (opens the panel) and the panel with buttons "1001".."1004".
		var left = MakeButton("leftsection", hud, null, -7.2f, -2.9f);
		var ls = left.Add<LeftSection>();
		OnClick(left, _ => ls.OnClick());
		var frame = Make("frame1", left);
		for (int i = 1; i <= 4; i++) MakeImage("arrowicon" + i, frame, "arrowicon" + i).gameObject.Active(i == 1);
		MakeImage("lock", frame, "lock");
		var selArrow = ls.panelSelArrow = Make("PanelSelArrow", canvas).Active(false);
		var psa = selArrow.Add<PanelSelArrow>();
		psa.arrowTitle = MakeText("arrowTitle", selArrow, "", 0, 3);
		for (int i = 0; i < 4; i++) {
			var b = MakeButton((1001 + i).ToString(), selArrow, psa.clickArrow, -4.5f + i * 3, 0);
			Set(psa, "arrow" + (i + 1), b.GetComponent<Image>());
			Set(psa, "arrowTxt" + i, MakeText("arrowTxt" + i, b, "", 0, -1));
		}
		MakeButton("btnClose", selArrow, _ => psa.close(), 6, 3);

		// Arrow templates: hidden until shot (arrowScript shows them), sounds for the ground and a hit.
		for (int i = 1; i <= 4; i++) {
			var arrow = Template((1000 + i) + "Ori", typeof(arrowScript), 0.5f, true);
			arrow.GetComponent<SpriteRenderer>().enabled = false;
			var a = arrow.GetComponent<arrowScript>();
			a.soundOnGround = Sound(arrow, "arrowground");
			a.soundHit = Sound(arrow, "arrowhit");
		}
		foreach (var e in Effects) {
			var t = Template(e.name, e.script, e.box, e.body);
			// Off until used: SurppoterBase.fired enables the small fire, FireBall1.ground the ball's box.
			if (e.script == typeof(FireMagicsmall)) t.GetComponent<FireMagicsmall>().enabled = false;
			if (e.script == typeof(FireBall1)) t.GetComponent<BoxCollider2D>().enabled = false;
		}
		foreach (var m in Monsters) Unit(m.name, m.script, m.size);
		foreach (var h in Heroes) Unit(h.name, h.script, 1);

		// Panels, topmost last: pause, settings, tutorial, summary, fade.
		var pause = ui.panelPause = Make("PanelPause", canvas).Active(false);
		var pp = pause.Add<PanelPause>();
		pp.pauseTitle = MakeText("pauseTitle", pause, "", 0, 2);
		var resume = MakeLabelButton("btnResume", pause, pp.OnClick, "", 0, 1);
		pp.btnResume = Label(resume);
		MakeLabelButton("btnRetry", pause, pp.OnClick, "Retry", 0, 0);
		pp.btnLevelMenu = Label(MakeLabelButton("btnLevel", pause, pp.OnClick, "", 0, -1));

		var setting = Make("PanelSetting", canvas).Active(false);
		var ps = setting.Add<PanelSetting>();
		var bg = ui.panelSettingbg = MakeImage("bg", setting, "settingbg", 0, 10).gameObject;
		ps.setTitle = MakeText("setTitle", bg, "", 0, 2.5f);
		ps.setMusic = MakeText("setMusic", bg, "", -2, 1);
		ps.setSfx = MakeText("setSfx", bg, "", -2, 0);
		var music = bg.Add<ToggleGroup>();
		var sfx = Make("sfxgroup", bg).Add<ToggleGroup>();
		(ps.toggleMusicOn = MakeToggle("musicon", bg, ps.OnToggle, 0, 1)).group = music;
		(ps.toggleMusicOff = MakeToggle("musicoff", bg, ps.OnToggle, 1.5f, 1)).group = music;
		(ps.toggleSFXOn = MakeToggle("sfxon", bg, ps.OnToggle, 0, 0)).group = sfx;
		(ps.toggleSFXOff = MakeToggle("sfxoff", bg, ps.OnToggle, 1.5f, 0)).group = sfx;
		ps.setResume = Label(MakeLabelButton("btnResume", bg, ps.OnClick, "", -2, -1.5f));
		MakeLabelButton("btnLevel", bg, ps.OnClick, "Level Select", 0, -1.5f);
		ps.setTutorial = Label(MakeLabelButton("btnTutor", bg, ps.OnClick, "", 2, -1.5f));

		// The tutorial: its close button resumes as the pause panel's resume does, and hides it.
		var tutor = ui.panelTutor = ps.panelTutor = Make("PanelTutor", canvas).Active(false);
		MakeImage("tutorial", tutor);
		var close = MakeButton("btnTutorClose", tutor, _ => pp.OnClick(resume), 6, 3);
		OnClick(close, _ => tutor.SetActive(false));

		// The summary (Wall shows it): _bg slides down to y 2 with the stars, texts and two buttons.
		var over = w.PanelGameOver = Make("PanelGameOver", canvas).Active(false);
		var pg = over.Add<PanelGameOver>();
		pg.panelTitle = MakeText("panelTitle", over, "", 0, 4);
		var obg = MakeImage("_bg", over, "summarybg", 0, 10).gameObject;
		pg.txt_title = MakeText("txt_title", obg, "", 0, 1.5f);
		pg.txtImageClear = MakeImage("txtImageClear", obg, "clear", 0, 2).gameObject;
		pg.txtImageDefeat = MakeImage("txtImageDefeat", obg, "defeat", 0, 2).gameObject;
		var stars = Make("starContainer", obg, 0, 2.8f);
		for (int i = 1; i <= 3; i++) {
			MakeImage("star" + i + "e", stars, "star_empty", (i - 2) * 1.2f, 0);
			MakeImage("star" + i, stars, "star", (i - 2) * 1.2f, 0);
		}
		string[][] rows = { new[] { "totalbuild", "totalArrowNum" }, new[] { "timeused", "timeusedNum" },
			new[] { "totalkilled", "totalkilledNum" }, new[] { "coin", "CoinNum" }, new[] { "totalscore", "totalscoreNum" } };
		for (int i = 0; i < rows.Length; i++) {
			Set(pg, "txt_" + rows[i][0], MakeText("txt_" + rows[i][0], obg, "", -1.5f, 0.8f - i * 0.6f));
			Set(pg, "txt_" + rows[i][1], MakeText("txt_" + rows[i][1], obg, "", 1.5f, 0.8f - i * 0.6f));
		}
		pg.txt_btnLeft = Label(MakeLabelButton("btnleft", obg, pg.OnClick, "", -1.5f, -2.5f));
		pg.txt_btnRight = Label(MakeLabelButton("btnright", obg, pg.OnClick, "", 1.5f, -2.5f));

		// The fade on top of everything (GameUI fades it out on Start).
		var fade = MakeImage("PanelFade", canvas);
		fade.color = Color.black;
		fade.gameObject.Add<PanelFade>();
		ui.panelFade = pp.panelFade = ps.panelFade = pg.panelFade = fade.gameObject;
	}

	// A parked template: sprite, the script (when given), a trigger box (size > 0), a kinematic body.
	static GameObject Template(string name, Type script, float box, bool body)
	{
		var g = Park(MakeSprite(name, null).gameObject);
		if (box > 0) AddBox(g, box, box, true);
		if (body) g.Add<Rigidbody2D>().isKinematic = true;
		if (script != null) g.AddComponent(script);
		return g;
	}

	// A monster or hero template: the root holds the class, the sprite and a collider; children are the
	// animator (EnemyAni/HeroAni relay its attack clip's event), "shadow", "center" and the HpBar. The
	// snowman's animator is on its root (the throw clip calls throwSnow there) and it has "myball".
	// Boss scripts stay disabled until LevelGenerator enables them.
	static void Unit(string name, Type script, float size)
	{
		var g = Park(MakeSprite(name, null).gameObject);
		var sprite = g.GetComponent<SpriteRenderer>();
		AddBox(g, size, size);
		bool rootAnim = script == typeof(Boss_Snowman), enemy = typeof(EnemyBase).IsAssignableFrom(script);
		var animObj = rootAnim ? g : Make("anim", g);
		var anim = animObj.Add<Animator>();
		if (!rootAnim) animObj.AddComponent(enemy ? typeof(EnemyAni) : typeof(HeroAni));
		anim.AddEvent("attack", script.GetMethod("attackEX") == null ? "attack" : rootAnim ? "attackEX" : "attackEx", 0.4f);
		MakeSprite("shadow", g, "shadow", 0, -size / 2);
		var center = Make("center", g, 0, 0.2f);
		MakeSprite("hpbar", g, "hpbar", 0, size / 2 + 0.1f).gameObject.Add<HpBar>();
		var unit = (MonoBehaviour)g.AddComponent(script);
		if (unit is EnemyBase e) (e.spriteRenderer, e.anim, e.center) = (sprite, anim, center.transform);
		if (unit is SurppoterBase s) (s.spriteRenderer, s.anim) = (sprite, anim);
		if (rootAnim) {
			anim.AddEvent("throw", "throwSnow", 0.5f);
			MakeSprite("myball", g).color = new Color(1, 1, 1, 0);
		}
		if (script == typeof(Boss_Eye) || rootAnim) unit.enabled = false;
		if (script == typeof(Boss_Eye)) g.transform.localScale = new Vector3(1.95f, 1.94f, 1);	// the size rush() scales back to
	}

	// An AudioSource on g holding the clip sounds/name.
	static AudioSource Sound(GameObject g, string clip)
	{
		var s = g.Add<AudioSource>();
		s.clip = Resources.Load<AudioClip>("sounds/" + clip);
		return s;
	}

	// The Text label of a button made by MakeLabelButton.
	static Text Label(GameObject button) { return button.Child("Text").GetComponent<Text>(); }

	// Sets the public field of a script (the scene's serialized reference).
	static void Set(object script, string field, object value) { script.GetType().GetField(field).SetValue(script, value); }
}
