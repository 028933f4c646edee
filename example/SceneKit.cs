// The start's scene-building helpers: what a scene file would hold (objects, components, references,
// wiring), written as code. Shared by the menu scenes and the game scene.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class SceneKit
{
	// An active object named name under parent (a root object when null) at local position (x, y).
	public static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0)
	{
		var g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	// Adds component T to g and returns it (scene-build time: its Awake waits until the builder returns).
	public static T Add<T>(this GameObject g) where T : Component { return g.AddComponent<T>(); }

	// The transform child of g at path ("a/b") as a GameObject; null when absent.
	public static GameObject Child(this GameObject g, string path) { var t = g.transform.Find(path); return t == null ? null : t.gameObject; }

	// Sets g's active flag and returns g (for building inactive panels in one expression).
	public static GameObject Active(this GameObject g, bool on) { g.SetActive(on); return g; }

	// Tags g and returns it.
	public static GameObject Tagged(this GameObject g, string tag) { g.tag = tag; return g; }

	// A placeholder sprite: no pixels, only its name (the art's file name).
	public static Sprite Sprite(string name) { return name == null ? null : new Sprite(name); }

	// A UI Text object with the given text.
	public static Text MakeText(string name, GameObject parent, string text = "", float x = 0, float y = 0)
	{
		var t = Make(name, parent, x, y).Add<Text>();
		t.text = text;
		return t;
	}

	// A world TextMesh object with the given text.
	public static TextMesh MakeTextMesh(string name, GameObject parent, string text = "", float x = 0, float y = 0)
	{
		var t = Make(name, parent, x, y).Add<TextMesh>();
		t.text = text;
		return t;
	}

	// A UI Image object showing the sprite named sprite (none when null).
	public static Image MakeImage(string name, GameObject parent, string sprite = null, float x = 0, float y = 0)
	{
		var i = Make(name, parent, x, y).Add<Image>();
		i.sprite = Sprite(sprite);
		return i;
	}

	// A world sprite object (SpriteRenderer) showing the sprite named sprite (default: the object's name).
	public static SpriteRenderer MakeSprite(string name, GameObject parent, string sprite = null, float x = 0, float y = 0)
	{
		var r = Make(name, parent, x, y).Add<SpriteRenderer>();
		r.sprite = Sprite(sprite ?? name);
		return r;
	}

	// A UI button (Image + Button) whose click calls onClick with the button's own object, as the
	// scene's "OnClick(GameObject)" wiring does; onClick may be null (wired later with OnClick).
	public static GameObject MakeButton(string name, GameObject parent, Action<GameObject> onClick = null, float x = 0, float y = 0)
	{
		var g = MakeImage(name, parent, name, x, y).gameObject;
		g.Add<Button>();
		if (onClick != null) OnClick(g, onClick);
		return g;
	}

	// A button with a child "Text" label (the engine's default button layout); returns the button.
	public static GameObject MakeLabelButton(string name, GameObject parent, Action<GameObject> onClick = null, string label = "", float x = 0, float y = 0)
	{
		var g = MakeButton(name, parent, onClick, x, y);
		MakeText("Text", g, label);
		return g;
	}

	// Adds one more click listener to the Button on g, called with g.
	public static void OnClick(GameObject g, Action<GameObject> onClick) { g.GetComponent<Button>().onClick.AddListener(() => onClick(g)); }

	// A button that only deactivates target (the scene's "GameObject.SetActive(false)" wiring).
	public static GameObject MakeCloseButton(string name, GameObject parent, GameObject target, float x = 0, float y = 0)
	{
		return MakeButton(name, parent, _ => target.SetActive(false), x, y);
	}

	// A UI toggle (Image + Toggle, off) whose value change calls onChange with the toggle, as the
	// scene's "OnToggle(Toggle)" wiring does.
	public static Toggle MakeToggle(string name, GameObject parent, Action<Toggle> onChange = null, float x = 0, float y = 0)
	{
		var t = MakeImage(name, parent, name, x, y).gameObject.Add<Toggle>();
		t.isOn = false;
		if (onChange != null) t.onValueChanged.AddListener(_ => onChange(t));
		return t;
	}

	// Adds a BoxCollider2D of w × h (world units before scale) to g.
	public static BoxCollider2D AddBox(GameObject g, float w = 1, float h = 1, bool trigger = false)
	{
		var c = g.Add<BoxCollider2D>();
		c.size = new Vector2(w, h);
		c.isTrigger = trigger;
		return c;
	}

	// Adds a CircleCollider2D of radius r to g.
	public static CircleCollider2D AddCircle(GameObject g, float r = 0.5f, bool trigger = false)
	{
		var c = g.Add<CircleCollider2D>();
		c.radius = r;
		c.isTrigger = trigger;
		return c;
	}

	// The scene's main camera: "Main Camera" tagged MainCamera, orthographic size 5, at z -10.
	public static Camera MakeCamera(string name = "Main Camera")
	{
		var g = Make(name).Tagged("MainCamera");
		g.transform.position = new Vector3(0, 0, -10);
		var c = g.Add<Camera>();
		c.orthographic = true;
		c.orthographicSize = 5;
		return c;
	}

	// Moves a template that scripts clone by name out of play (far right and up); returns it.
	public static GameObject Park(GameObject template)
	{
		template.transform.position = new Vector3(100, 100, 0);
		return template;
	}
}
