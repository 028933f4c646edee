// Issue 5 jobs 6-10 through the "game" scene: the wall, heroes, spells, reinforcement and potions, bosses.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CombatTests
{
	static GameData D { get { return Kit.Data; } }
	static int Int(string s) { return int.Parse(s); }
	static string[] Skill(int level) { return Kit.Row("csv/skill", level); }
	// One hero's upgrade columns at a level: price, cool, regen price, attack, hp, move.
	static float[] HeroRow(int hero, int level) { return Kit.Row("csv/heroupgrade", level).Skip(1 + 6 * (hero - 1)).Take(6).Select(float.Parse).ToArray(); }
	static float Fill(string name) { return Kit.Find(name).GetComponent<Image>().fillAmount; }
	static int Count(string clip) { return AudioSource.Played.Count(c => c == clip); }
	static GameObject[] Enemies { get { return GameObject.FindGameObjectsWithTag("enemy"); } }
	static T[] Clones<T>() where T : Component { return UnityEngine.Object.FindObjectsOfType<T>().Where(c => c.name.Contains("(Clone)")).ToArray(); }
	static void Kill(Component c) { c.SendMessage("hurt", 9999f); }

	// A stage with its waves and the archer stopped (nothing but what the test places).
	static void Quiet(int stage, params object[] prefs)
	{
		Kit.Game(stage, prefs);
		LevelGenerator.Instance.StopAllCoroutines();
		Kit.Find("ground").SendMessage("over");
	}

	// A monster spawned by the generator, then set at x (and y).
	static EnemyBase Spawn(int type, float x, float? y = null)
	{
		var e = LevelGenerator.Instance.createZombie(type).GetComponent<EnemyBase>();
		e.transform.position = new Vector3(x, y ?? e.transform.position.y, 0);
		Driver.Wait(0.02f);	// Start: the row's stats
		return e;
	}

	// Runs frames until cond holds, at most seconds; returns cond.
	static bool Until(Func<bool> cond, float seconds)
	{
		for (float t = 0; t < seconds && !cond(); t += 0.02f) Driver.Wait(0.02f);
		return cond();
	}

	// The player taps where the enemy stands (the aim of arrows and spells).
	static void Aim(Component c)
	{
		var p = Camera.main.WorldToScreenPoint(c.transform.position);
		Driver.Tap(p.x, p.y);
	}

	// ---- 6. the wall ----

	[Fact] // life from csv/level; a light hit lowers life, bar and text and keeps the camera; a heavy killing blow shakes it, opens the summary as a defeat and stops the shooting
	public void WallFallsToDefeat()
	{
		Kit.Game(2, "myLevel", 4, "upstates", "0_0_10#0_0_0#0_0_0#0_0_0");
		int max = Int(Kit.Row("csv/level", 4)[2]), hit = Int(Kit.Row("csv/monster", 1)[2]);
		Assert.Equal(max + "/" + max, Kit.Text("hearthpTxt"));
		var cam = Camera.main.transform.position;
		var zombie = Spawn(1, -5.3f);
		Assert.True(Until(() => D.life < max, 2));
		Driver.Wait(0.2f);
		Assert.Equal(max - hit, D.life);
		Assert.Equal((max - hit) + "/" + max, Kit.Text("hearthpTxt"));
		Assert.Equal((max - hit) / (float)max, Fill("pbrhp"), 4);
		Assert.Equal(cam, Camera.main.transform.position);
		Kill(zombie);
		D.life = 100;
		Spawn(6, -5.45f);	// the exploder: 120
		Assert.True(Until(() => D.life <= 0, 4));
		Driver.Wait(0.1f);
		Assert.NotEqual(cam, Camera.main.transform.position);
		Assert.Equal("0/" + max, Kit.Text("hearthpTxt"));
		Assert.Equal(0, Fill("pbrhp"));
		Assert.True(D.isFail && !D.isWin);
		Assert.True(Kit.Shown("txtImageDefeat") && !Kit.Shown("txtImageClear"));
		Assert.Contains("wallclapse", AudioSource.Played);
		Assert.Contains("dead", Kit.Find("wall").GetComponent<Animator>().Triggers);
		Assert.False(Kit.Shown("hero"));
		int shots = D.nShoot;
		Driver.Wait(0.8f);	// shots were 0.45 s apart; the summary pauses the game after 1 s
		Assert.Equal(shots, D.nShoot);
		Assert.Equal(cam, Camera.main.transform.position);
		Kit.Clean();
	}

	[Theory] // experience past the threshold: next level with the rest of the experience, banner, levelup, full life of the new level; its achievement is reserved and saved while not signed in
	[InlineData(4, "ACHIEVEMENT_ID_LEVEL_5")]
	[InlineData(5, "")]
	public void ExperienceLevelsUp(int level, string achievement)
	{
		int need = Int(Kit.Row("csv/level", level)[1]), exp = Int(Kit.Row("csv/monster", 1)[8]);
		Quiet(2, "myLevel", level, "cExp", need - exp + 5);
		D.life = 700;
		var zombie = Spawn(1, 0);
		Driver.Wait(0.1f);
		Assert.Equal(level, D.myLevel);
		Kill(zombie);
		Driver.Wait(0.1f);
		int max = Int(Kit.Row("csv/level", level + 1)[2]);
		Assert.Equal(level + 1, D.myLevel);
		Assert.Equal(5, D.levelExp);
		Assert.True(D.life == max && D.maxLife == max);
		Assert.Equal(max + "/" + max, Kit.Text("hearthpTxt"));
		var banner = Kit.Find("congleveup");
		Assert.Equal(new Vector3(1, 0, 0), banner.transform.position);
		Assert.Contains("lup", banner.GetComponent<Animator>().Triggers);
		Assert.Contains("levelup", AudioSource.Played);
		Assert.Equal(achievement, PlayerPrefs.GetString("reservArchives"));
		Assert.Equal(achievement == "" ? new string[0] : new[] { achievement }, D.reservArchives);
		Assert.DoesNotContain(GooglePlayManager.Instance.Calls, c => c.StartsWith("Unlock"));
		Driver.Wait(2.6f);
		Assert.True(banner.transform.position.x < -1000);
		Kit.Clean();
	}

	[Fact] // each kill checks for the win: none before every lane is done, none while an enemy is left two seconds later; the last kill opens the summary as a win two seconds on
	public void LastKillWins()
	{
		Kit.Game(2);
		var gen = LevelGenerator.Instance;
		Assert.True(Until(() => Enemies.Length > 0, 3));
		foreach (var e in Enemies) Kill(e.transform);
		Driver.Wait(2.5f);
		Assert.False(gen.IsAllLevelRoundComplite() || Kit.Shown("PanelGameOver"));
		Assert.True(Until(gen.IsAllLevelRoundComplite, 40));
		Assert.True(Enemies.Length >= 2);
		Kill(Enemies[0].transform);
		Driver.Wait(2.5f);
		Assert.False(Kit.Shown("PanelGameOver"));
		foreach (var e in Enemies) Kill(e.transform);
		Driver.Wait(1.9f);
		Assert.False(Kit.Shown("PanelGameOver"));
		Driver.Wait(0.2f);
		Assert.True(Kit.Shown("PanelGameOver") && D.isWin && !D.isFail);
		Assert.True(Kit.Shown("txtImageClear") && !Kit.Shown("txtImageDefeat"));
		Kit.Clean();
	}

	[Fact] // an enemy gone without a kill (the exploder blowing itself up at the wall) also ends the stage: no enemy left two seconds on is a win
	public void LastExploderGoneWins()
	{
		Kit.Game(2);
		Assert.True(Until(LevelGenerator.Instance.IsAllLevelRoundComplite, 40));
		var exploder = Spawn(6, -5.45f);
		foreach (var e in Enemies) if (e != exploder.gameObject) Kill(e.transform);
		Assert.True(Until(() => exploder == null, 3));
		Assert.True(Until(() => Kit.Shown("PanelGameOver"), 2.1f), "no win once the exploder is gone");
		Assert.True(D.isWin && !D.isFail);
		Kit.Clean();
	}

	// ---- 7. heroes ----

	[Fact] // level 0 is locked; an unlocked hero waits for gold, cools down by its upgrade row, summons for its price (saved) at its point, fights the nearest enemy left of x = 6, idles, then fights a lone one; its button waits while it lives
	public void HeroSummonsAndFights()
	{
		var row = HeroRow(2, 10);
		int cool = (int)row[1], price = (int)row[2];
		Quiet(2, "Hero2_Level", 10, "gold", price - 1);
		Assert.True(Kit.Shown("lock1") && !Kit.Shown("coolTime1") && !Kit.Shown("lock2"));
		Driver.Wait(cool + 0.5f);	// short of gold: held full
		Assert.True(Fill("gauge2") == 1 && !Kit.Shown("pricebg2"));
		Driver.Click("btnHero2");
		Assert.Null(Kit.Find("hero2(Clone)"));
		D.gold = 2 * price + 10;
		Driver.Wait(cool / 2f);
		Assert.InRange(Fill("gauge2"), 0.2f, 0.8f);
		Assert.InRange(Int(Kit.Text("coolTime2")), 1, cool - 1);
		Driver.Click("btnHero2");
		Assert.Null(Kit.Find("hero2(Clone)"));
		Assert.True(Until(() => Kit.Shown("pricebg2"), cool));
		Assert.Equal("x" + price, Kit.Text("price2"));
		Assert.Equal(0, Fill("gauge2"));
		var near = Spawn(1, 0, -2.06f);
		var next = Spawn(1, 2.5f, 0);
		var far = Spawn(8, 10, -2.06f);
		Driver.Click("btnHero2");
		Assert.True(D.gold == price + 10 && PlayerPrefs.GetInt("gold") == price + 10);
		var hero = Kit.Find("hero2(Clone)");
		Assert.Equal(new Vector3(-4.16f, -2.06f, 0), hero.transform.position);
		Assert.Contains("summons", AudioSource.Played);
		Driver.Wait(0.3f);
		Assert.True(Fill("gauge2") == 1 && !Kit.Shown("pricebg2") && Kit.Text("coolTime2") == "");
		Assert.True(Until(() => near.getHp() <= 0, 5));
		Assert.Equal(Int(Kit.Row("csv/monster", 1)[3]), next.getHp());
		Assert.True(Until(() => next.getHp() <= 0, 5));
		Driver.Wait(0.4f);
		float x = hero.transform.position.x;
		Driver.Wait(0.6f);	// the last one is right of x = 6: the hero stays
		Assert.True(far.transform.position.x > 6 && far.getHp() == Int(Kit.Row("csv/monster", 8)[3]));
		Assert.Equal(x, hero.transform.position.x);
		Assert.True(D.enemyKilled == 2 && Fill("gauge2") == 1);
		far.transform.position = new Vector3(1, -2.06f, 0);	// the only enemy, now in reach: the idle hero goes for it
		Assert.True(Until(() => far.getHp() < Int(Kit.Row("csv/monster", 8)[3]), 5), "idle hero ignores its only target");
		hero.SendMessage("hurt", new float[] { 9999, 0, 0 });
		Driver.Wait(2.5f);
		Assert.True(hero == null);
		Assert.InRange(Fill("gauge2"), 0.01f, 0.99f);
		Assert.NotEqual("", Kit.Text("coolTime2"));
		Kit.Clean();
	}

	[Theory] // Hero1 stands and fires a bullet along its line to the target (up right), Hero3 stands and strikes its target where it is, Hero5 stands and lobs a bomb that bursts
	[InlineData(1, "hero1bullet(Clone)", 4)]
	[InlineData(3, "hero3bulleteffect(Clone)", -1.2f)]
	[InlineData(5, "hero5bomb(Clone)", -1.2f)]
	public void StandingHeroes(int n, string shot, float y)
	{
		var row = HeroRow(n, 10);
		Quiet(2, "Hero" + n + "_Level", 10, "gold", (int)row[2]);
		var target = Spawn(8, 1, y);
		float hp = target.getHp();
		Assert.True(Until(() => Kit.Shown("pricebg" + n), row[1] + 1));
		Driver.Click("btnHero" + n);
		var hero = Kit.Find("hero" + n + "(Clone)").transform;
		var at = hero.position;
		GameObject first = null;
		bool body = false;
		Assert.True(Until(() => {
			if ((object)first == null && (first = Kit.Find(shot)) != null) body = first.GetComponent<Rigidbody2D>()?.isKinematic == false;
			return (object)first != null && (target.getHp() < hp || Count("explosion") > 0);
		}, 4));
		Assert.Equal(at, hero.position);
		if (n != 5) Assert.Equal(hp - row[3], target.getHp());
		else {	// thrown as a body from up right of the hero; burst on the target or the ground
			Assert.True(body && first == null && Kit.Shown("hero5bombeffect(Clone)"));
			Assert.Contains(target.getHp(), new[] { hp, hp - row[3] });
		}
		Kit.Clean();
	}

	// ---- 8. spells ----

	[Fact] // a slot opens by upstates[3,x]; every slot cools down 10 s less the cool-time skill; the storm strikes as many times as its row says
	public void StormAfterCooldown()
	{
		Quiet(2, "upstates", "0_0_0#0_0_0#10_0_0#0_0_1");
		float cool = 10 - 10 * float.Parse(Skill(10)[14]);
		Assert.True(Kit.Shown("slot1/lock") && Kit.Shown("slot2/lock") && !Kit.Shown("slot3/lock"));
		var target = Spawn(8, 1, -1.2f);
		float hp = target.getHp();
		Assert.InRange(Fill("magic3"), 0.1f, 0.9f);
		Assert.Equal(Fill("magic3") * cool, Int(Kit.Text("magicTxt3")), 0.51);
		Assert.Equal("", Kit.Text("magicTxt1"));
		Aim(target);
		Driver.Click("magic3");
		Driver.Click("magic1");
		Assert.True(Until(() => Fill("magic3") <= 0, cool));
		Assert.Equal("", Kit.Text("magicTxt3"));
		Assert.Equal(0, Count("skill_thunder") + Count("skill_ice"));
		Aim(target);
		Driver.Click("magic3");
		Assert.Equal(1, Fill("magic3"));
		Driver.Wait(1.2f);
		int strikes = Int(Skill(1)[27]), damage = Int(Skill(1)[26]);
		Assert.Equal(strikes, Count("skill_thunder"));
		float lost = hp - target.getHp();
		Assert.True(lost >= damage && lost % damage == 0, "lost " + lost);
		Assert.Equal((cool - 1.2f) / cool, Fill("magic3"), 0.03);
		Kit.Clean();
	}

	[Theory] // ice by level: a burst of that many pieces (1-4), a rain (5-8), a burst of four and a rain (9+); a burst freezes (3 s at level 1, else 5 s) and hurts; fire alike: burning areas, a fireball rain, both
	[InlineData(1, 1)]
	[InlineData(5, 5)]
	[InlineData(9, 9)]
	public void IceAndFireByLevel(int ice, int fire)
	{
		Quiet(2, "upstates", "0_0_0#0_0_0#10_0_0#" + ice + "_" + fire + "_0");
		var target = Spawn(8, 1, -1.2f);
		float hp = target.getHp();
		Assert.True(Until(() => Fill("magic1") <= 0 && Fill("magic2") <= 0, 6));
		Aim(target);
		Driver.Click("magic1");
		Driver.Click("magic2");
		var at = target.transform.position;
		var balls = new HashSet<int>();
		for (int i = 0; i < 125; i++) {
			Driver.Wait(0.02f);
			foreach (var b in Clones<FireBall1>()) balls.Add(b.GetInstanceID());
			if (i == 60 && ice == 1) Assert.Equal(hp - Int(Skill(1)[20]) - 2 * Int(Skill(1)[23]), target.getHp());
		}
		int burst(int level) { return level < 5 ? level : level < 9 ? 0 : 4; }
		Assert.Equal(burst(ice), Count("skill_ice"));
		Assert.Equal(ice < 5 ? 0 : Int(Skill(ice)[21]), Count("iceburge"));
		Assert.Equal(burst(fire), Count("skill_fire"));
		Assert.Equal(fire < 5 ? 0 : Int(Skill(fire)[24]), balls.Count);
		Assert.Equal(burst(ice) > 0, target.isFrozon);
		if (ice == 1) Assert.Equal(at, target.transform.position);
		Driver.Wait(0.7f);	// 3.2 s: level 1 thaws after 3 s, the others hold 5 s
		Assert.Equal(burst(ice) > 0 && ice != 1, target.isFrozon);
		Kit.Clean();
	}

	// ---- 9. reinforcement and potions ----

	[Fact] // life under 70% brings monster 100 within a second; the next call needs 0.8 of that and 45 s; a pig killed while upstates[0,1] is 1 drops a potion: tapped it heals 300 + 50 × level, untouched it fades after 10 s
	public void PigsBringPotions()
	{
		Quiet(4, "myLevel", 2, "upstates", "0_1_0#0_0_0#0_0_0#0_0_0");
		float max = D.maxLife;
		Func<Pig[]> pigs = () => Clones<Pig>().Where(p => p.getHp() > 0).ToArray();
		D.life = max * 0.71f;
		Driver.Wait(1.1f);
		Assert.Empty(pigs());
		D.life = max * 0.69f;
		Assert.True(Until(() => pigs().Length == 1, 1.1f));
		float called = Time.time;
		var pig = pigs()[0];
		Assert.Equal(100, pig.nIndex);
		D.life = max * 0.55f;
		Driver.Wait(3);
		Kill(pig);
		Assert.True(Until(() => Kit.Shown("potion"), 1.5f));
		D.life = 500;
		Driver.TapOn("potion");
		Assert.Equal(500 + 300 + 50 * 2, D.life);
		Assert.Equal("900/" + max, Kit.Text("hearthpTxt"));
		Assert.Contains("usepotion", AudioSource.Played);
		Driver.Wait(0.1f);
		Assert.False(Kit.Shown("potion"));
		D.life = max * 0.55f;
		Driver.Wait(called + 44.5f - Time.time);
		Assert.Empty(pigs());
		D.life = max * 0.6f;	// above 0.56
		Driver.Wait(2.5f);
		Assert.Empty(pigs());
		D.life = max * 0.55f;
		Assert.True(Until(() => pigs().Length == 1, 1.1f));
		Driver.Wait(3);
		Kill(pigs()[0]);
		Assert.True(Until(() => Kit.Shown("potion"), 1.5f));
		Driver.Wait(9.5f);
		Assert.True(Kit.Shown("potion"));
		Driver.Wait(1.7f);
		Assert.False(Kit.Shown("potion"));
		Kit.Clean();
	}

	[Theory] // a pig drops a potion only while upstates[0,1] is 1; its heal stops at the maximum
	[InlineData(1)]
	[InlineData(2)]
	public void PotionOnlyAtAttackLevelOne(int attack)
	{
		Quiet(2, "myLevel", 3, "upstates", "0_" + attack + "_0#0_0_0#0_0_0#0_0_0");
		Kill(Spawn(100, 5));
		Driver.Wait(1);
		Assert.Equal(attack == 1, Kit.Shown("potion"));
		if (attack == 1) {
			D.life = D.maxLife - 100;
			Driver.TapOn("potion");
			Assert.Equal(D.maxLife, D.life);
			Assert.Equal(D.maxLife + "/" + D.maxLife, Kit.Text("hearthpTxt"));
		}
		Kit.Clean();
	}

	// ---- 10. bosses ----

	[Fact] // Boss_Eye stands at x 7; in a rage it reddens, grows 1.3 times, rushes to x -4 hurting the wall and comes back
	       // to its size; it summons small eyes (monster 1011) that lunge at the wall; killing it kills every enemy and wins
	public void EyeBossSummonsAndFalls()
	{
		Quiet(5);
		UnityEngine.Random.InitState(21);	// the first special is the rage
		var boss = LevelGenerator.Instance.createZombie(1001).GetComponent<EnemyBase>();
		var sp = boss.GetComponent<SpriteRenderer>();
		Vector3 size = boss.transform.localScale;
		float start = D.life, red = 1, left = 7;
		Assert.True(Until(() => { (red, left) = (Math.Min(red, sp.color.g), Math.Min(left, boss.transform.position.x)); return D.life < start; }, 3));
		Assert.Equal(start - Int(Kit.Row("csv/monster", 1001)[2]), D.life);
		Assert.True(red < 0.51f && boss.transform.localScale == size * 1.3f && left == -4);
		UnityEngine.Random.InitState(1);	// the next the summoning
		Assert.True(Until(() => boss.transform.localScale == size, 5));
		var zombie = Spawn(1, 3);
		Assert.True(Until(() => Clones<Boss_EyeSmall>().Length > 0, 7));
		Driver.Wait(0.02f);
		Assert.InRange(boss.transform.position.x, 6.5f, 7);
		Assert.Equal(-1.25f, boss.transform.position.y);
		var eye = Clones<Boss_EyeSmall>()[0];
		Assert.Equal(1011, eye.nIndex);
		Assert.Equal(Int(Kit.Row("csv/monster", 1011)[3]), eye.getHp());
		Assert.InRange(eye.transform.position.x, 6, 7);
		eye.transform.position = new Vector3(-5, eye.transform.position.y, 0);
		float life = D.life;
		Assert.True(Until(() => D.life < life, 3));
		Assert.Equal(life - Int(Kit.Row("csv/monster", 1011)[2]), D.life);
		Assert.InRange(eye.transform.position.x, -6.8f, -6.4f);
		Kill(boss);
		Driver.Wait(0.3f);
		Assert.True(eye.getHp() <= 0 && zombie.getHp() <= 0);
		Assert.Empty(Enemies);
		Assert.True(Kit.Shown("PanelGameOver") && D.isWin);
		Kit.Clean();
	}

	[Fact] // Boss_Snowman throws a snowball at every throw trigger, landing as small snowmen (monster 1012), and charges the
	       // wall as a ball; killing it kills every enemy and wins
	public void SnowmanThrowsAndCharges()
	{
		Quiet(11);
		UnityEngine.Random.InitState(2);	// repeatable specials
		var boss = LevelGenerator.Instance.createZombie(1002).GetComponent<EnemyBase>();
		var cam = Camera.main.transform.position;
		int charge = Int(Kit.Row("csv/monster", 1002)[2]);
		var ball = boss.transform.Find("myball").GetComponent<SpriteRenderer>();
		snowmansmall small = null;
		var balls = new HashSet<stone_snow>();
		var anim = boss.GetComponent<Animator>();
		int throws = 0;
		float due = float.MaxValue;	// a throw trigger owes a snowball within a second; a repeat before it joins it
		bool thrown = false, charged = false, rolled = false;
		for (float t = 0; t < 60 && !(small != null && charged && t > 35); t += 0.02f) {
			float life = D.life, hp = boss.getHp();
			int had = balls.Count;
			Driver.Wait(0.02f);
			thrown |= Clones<stone_snow>().Any(s => !s.GetComponent<Rigidbody2D>().isKinematic);
			balls.UnionWith(Clones<stone_snow>());
			if (balls.Count > had) due = float.MaxValue;
			if (anim.Triggers.Count(n => n == "throw") > throws) (throws, due) = (anim.Triggers.Count(n => n == "throw"), Math.Min(due, t + 1));
			Assert.True(t < due, "no snowball for the throw before " + t);
			small = small ?? Clones<snowmansmall>().FirstOrDefault();
			if (!rolled && ball.color.a == 1) {	// the ball takes no harm
				rolled = true;
				boss.SendMessage("hurt", 1f);
				Assert.Equal(hp, boss.getHp());
			}
			if (life - D.life == charge) {
				charged = true;
				Assert.True(rolled && ball.color.a == 1);
				Assert.InRange(boss.transform.position.x, -7, -5);
				Driver.Wait(0.1f);
				Assert.NotEqual(cam, Camera.main.transform.position);
			}
		}
		Assert.True(thrown && charged && small != null, "thrown " + thrown + " charged " + charged);
		Assert.Same(Singleton<DBTableManager>.Instance.defineMonsters[1012], small.info);
		Assert.Equal(Int(Kit.Row("csv/monster", 1012)[3]), small.getHp());
		Assert.True(Until(() => { Kill(boss); return boss.getHp() <= 0; }, 5));
		Driver.Wait(0.3f);
		Assert.All(Clones<EnemyBase>(), e => Assert.True(e.getHp() <= 0));
		Assert.True(Kit.Shown("PanelGameOver") && D.isWin);
	}
}
