// The start's input layer: the player's part of the engine (boot, touches, button presses, the
// frame clock) and a text view of the screen. Program.cs and the tests drive the game through it.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Driver
{
	// Fresh start: engine reset, saved values read from prefsPath (when given), the game's static
	// state cleared, the three scenes registered, "Main Menu" loaded and one frame run (Start).
	public static void Boot(string prefsPath = null)
	{
		Engine.Reset();
		if (prefsPath != null) PlayerPrefs.FilePath = prefsPath;
		GameData.instance = null;
		Singleton<DBTableManager>.instance = null;
		Singleton<Localization>.instance = null;
		TDGameManager.instance = null;
		MusicManager.instance = null;
		GameManager.instance = null;
		LevelGenerator.Instance = null;
		Time.timeScale = 1;
		Scenes.RegisterAll();
		Engine.LoadScene("Main Menu");
		Engine.Step();
	}

	// Presses the Button (onClick) or flips the Toggle (isOn) of the active object NAME, as a touch
	// would, then runs one frame. NAME may be a path ("PanelHero/2/3", "selbg1/btnPlus": the
	// object's name last, ancestors' names before it, in order, gaps allowed) to tell same-named
	// objects apart. Where several active objects match, the one drawn on top wins: the last in
	// hierarchy order (roots in creation order, then children in order), as the engine's UI draws
	// later siblings over earlier ones. Not found: an error line is logged and false returned.
	public static bool Click(string name)
	{
		var target = Ordered(Object.FindObjectsOfType<Selectable>().Where(s => s.enabled && s.interactable && s.gameObject.activeInHierarchy
			&& Matches(s.gameObject, name))).LastOrDefault();
		if (target == null) {
			Debug.LogError("click: no active button or toggle named " + name);
			return false;
		}
		var toggle = target as Toggle;
		if (toggle != null) toggle.isOn = !toggle.isOn;	// a group that may not switch off keeps its last one on
		else (target as Button)?.onClick.Invoke();
		Engine.Step();
		return true;
	}

	// A touch that ends this frame at screen pixel (x, y) (a tap), then one frame.
	public static void Tap(float x, float y) { Touch(x, y, TouchPhase.Ended); }

	// A touch that moves this frame at screen pixel (x, y) (a drag), then one frame.
	public static void Drag(float x, float y) { Touch(x, y, TouchPhase.Moved); }

	// Taps the world object NAME (active) where the main camera shows it; false when not found.
	public static bool TapOn(string name)
	{
		var g = GameObject.Find(name);
		if (g == null) {
			Debug.LogError("tap: no active object named " + name);
			return false;
		}
		var p = Camera.main.WorldToScreenPoint(g.transform.position);
		Tap(p.x, p.y);
		return true;
	}

	static void Touch(float x, float y, TouchPhase phase)
	{
		Input.SetTouches(new Touch { position = new Vector2(x, y), phase = phase, fingerId = 0 });
		Engine.Step();
	}

	// Runs frames (0.02 s each, unscaled) for that many seconds.
	public static void Wait(float seconds) { Engine.Run(seconds); }

	// Every active Text and TextMesh, in hierarchy order, as "objectName: text". An object named
	// "Text" (a button's label) is shown as "parentName/Text"; a name that shows more than once gets
	// its ancestors' names before it until it is unique ("2/3/level/Text", "PanelHero/bg/titleTxt").
	// Line breaks show as "\n".
	public static List<string> Screen()
	{
		var shown = Ordered(Object.FindObjectsOfType<Text>().Where(t => t.enabled).Select(t => (Component)t)
			.Concat(Object.FindObjectsOfType<TextMesh>()).Where(c => c.gameObject.activeInHierarchy)).ToList();
		var labels = shown.Select(c => c.gameObject.name == "Text" && c.transform.parent != null
			? c.transform.parent.name + "/Text" : c.gameObject.name).ToList();
		var top = shown.Select(c => c.gameObject.name == "Text" ? c.transform.parent : c.transform).ToList();
		for (bool again = true; again; ) {
			again = false;
			foreach (var twin in Enumerable.Range(0, labels.Count).GroupBy(i => labels[i]).Where(g => g.Count() > 1).SelectMany(g => g))
				if ((top[twin] = top[twin]?.parent) != null) { labels[twin] = top[twin].name + "/" + labels[twin]; again = true; }
		}
		return Enumerable.Range(0, shown.Count).Select(i => labels[i] + ": "
			+ ((shown[i] as Text)?.text ?? ((TextMesh)shown[i]).text ?? "").Replace("\n", "\\n")).ToList();
	}

	// One typed line: click NAME | tap X Y | tap NAME | drag X Y | wait SECONDS | screen | quit.
	// Returns what it shows (screen lines), else an empty string; "quit" returns "quit".
	public static string Command(string line)
	{
		line = (line ?? "").Trim();
		int space = line.IndexOf(' ');
		string verb = space < 0 ? line : line.Substring(0, space), rest = space < 0 ? "" : line.Substring(space + 1).Trim();
		string[] xy = rest.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
		float x = 0, y = 0;
		bool isPoint = xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
			&& float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
		switch (verb) {
		case "": return "";
		case "quit": return "quit";
		case "screen": return string.Join("\n", Screen());
		case "click": Click(rest); return "";
		case "tap":
			if (isPoint) Tap(x, y); else TapOn(rest);
			return "";
		case "drag":
			if (isPoint) Drag(x, y); else return "drag needs X Y";
			return "";
		case "wait":
			float seconds;
			if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return "wait needs SECONDS";
			Wait(seconds);
			return "";
		}
		return "unknown command: " + line + " (click NAME, tap X Y, tap NAME, drag X Y, wait SECONDS, screen, quit)";
	}

	// NAME, or a path "a/b/NAME" whose parts are the object's name and, in order, names of its ancestors.
	static bool Matches(GameObject g, string name)
	{
		var parts = name.Split('/');
		if (g.name != parts[parts.Length - 1]) return false;
		int i = parts.Length - 2;
		for (var t = g.transform.parent; t != null && i >= 0; t = t.parent) if (t.name == parts[i]) i--;
		return i < 0;
	}

	static string Label(GameObject g)
	{
		return g.name == "Text" && g.transform.parent != null ? g.transform.parent.name + "/Text" : g.name;
	}

	// Components sorted by their object's place in the hierarchy (depth first, roots by creation).
	static IEnumerable<T> Ordered<T>(IEnumerable<T> items) where T : Component
	{
		return items.OrderBy(c => Place(c.transform), Comparer<List<int>>.Create(ComparePlace));
	}

	static List<int> Place(Transform t)
	{
		var place = new List<int>();
		for (; t.parent != null; t = t.parent) {
			int i = 0;
			while (t.parent.GetChild(i) != t) i++;
			place.Insert(0, i);
		}
		place.Insert(0, t.gameObject.GetInstanceID());
		return place;
	}

	static int ComparePlace(List<int> a, List<int> b)
	{
		for (int i = 0; i < a.Count && i < b.Count; i++) if (a[i] != b[i]) return a[i].CompareTo(b[i]);
		return a.Count.CompareTo(b.Count);
	}
}
