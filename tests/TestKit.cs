// Shared test helpers: boot on a fresh saved-values file, find what is on screen, read the data files.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Kit
{
	public static string Prefs;

	// Fresh start on a new saved-values file, seeded with key/value pairs (int or string) before boot.
	public static void Boot(params object[] keyValues)
	{
		if (Prefs != null) File.Delete(Prefs);
		PlayerPrefs.FilePath = Prefs = Path.Combine(Path.GetTempPath(), "td-test-" + Guid.NewGuid().ToString("N") + ".prefs");
		for (int i = 0; i < keyValues.Length; i += 2)
			if (keyValues[i + 1] is int n) PlayerPrefs.SetInt((string)keyValues[i], n);
			else PlayerPrefs.SetString((string)keyValues[i], (string)keyValues[i + 1]);
		Restart();
	}

	// Boot again on the same saved values (the program restarted).
	public static void Restart()
	{
		Screen.SetResolution(1280, 720, false);
		Driver.Boot(Prefs);
	}

	// Boot, then Start on the title screen and wait until the level map is up.
	public static void LevelMenu(params object[] keyValues)
	{
		Boot(keyValues);
		Enter();
	}

	public static void Enter()
	{
		Driver.Click("btnStart");
		Driver.Wait(2.2f);
		Assert.Equal("LevelMenu", Application.loadedLevelName);
	}

	// The active object at name or path "a/b" (GameObject.Find), null when absent or inactive.
	public static GameObject Find(string name) { return GameObject.Find(name); }

	public static bool Shown(string name) { return Find(name) != null; }

	public static T Get<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	// The text of a Driver.Screen() line labelled label, null when not on screen.
	public static string Text(string label)
	{
		return Driver.Screen().Where(l => l.StartsWith(label + ": ")).Select(l => l.Substring(label.Length + 2)).FirstOrDefault();
	}

	public static Text TextOf(string path) { return Find(path).GetComponent<Text>(); }

	// The looping music playing now, null when none.
	public static string Music
	{
		get { return UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(s => s.loop && s.isPlaying).Select(s => s.clip.name).FirstOrDefault(); }
	}

	public static GameData Data { get { return GameData.getInstance(); } }

	// Rows (header dropped) of Resources/<name>.csv beside the game, split on commas.
	public static string[][] Csv(string name)
	{
		return File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", name + ".csv")).Skip(1)
			.Where(l => l.Trim() != "").Select(l => l.TrimEnd('\r').Split(',')).ToArray();
	}

	public static string[] Row(string name, object key) { return Csv(name).First(r => r[0] == key.ToString()); }

	// The English text for a localization key.
	public static string Lang(string key) { return string.Join(",", Row("lang/English", key).Skip(1)); }

	public static void Clean()
	{
		Assert.True(Engine.ErrorCount == 0, string.Join("\n", Engine.Errors));
	}

	// Boot with the saved values plus the stage opened and its map page saved, Start, tap the stage's
	// marker on the level map and run until the "game" scene has run its first frame (Start). Stage
	// is as shown (1 = cLevel 0). The fade is still on and the tutorial not yet up.
	public static void Play(int stage, params object[] keyValues)
	{
		int level = stage - 1, page = new[] { 0, 11, 24, 34, 45 }.Count(s => s <= level) - 1;
		LevelMenu(new object[] { "levelPassed", level, "currentLevelPannel", page }.Concat(keyValues).ToArray());
		Driver.TapOn("roadmark_" + level);
		for (int i = 0; i < 200 && Application.loadedLevelName != "game"; i++) Driver.Wait(0.02f);
		Assert.Equal("game", Application.loadedLevelName);
		Driver.Wait(0.02f);
	}

	// Play, then run until the fade is over (1.6 s of game); on stage 1 the tutorial is closed.
	public static void Game(int stage, params object[] keyValues)
	{
		Play(stage, keyValues);
		Driver.Wait(1.6f);
		if (stage == 1) Driver.Click("btnTutorClose");
	}
}
