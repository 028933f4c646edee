// Stand-in for the Unity engine's UI and events (no engine here, nothing drawn): Text, Image, Button, Toggle,
// ToggleGroup and UnityEvent; a click is the host invoking Button.onClick or setting Toggle.isOn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveListener(UnityAction call) { listeners.Remove(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
	}

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color { get; set; } = Color.white;
		// A UI object's transform is a RectTransform; a plain one is replaced on first use.
		public RectTransform rectTransform { get { return transform as RectTransform ?? gameObject.AddComponent<RectTransform>(); } }
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
	}

	public class Image : Graphic
	{
		float fill = 1;
		public Sprite sprite { get; set; }
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
		// Stand-in: sprites have no pixel size here, so the rectangle keeps its size.
		public void SetNativeSize() { }
	}

	public class Selectable : Behaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged { get; } = new ToggleEvent();
		public ToggleGroup group;
		bool on;

		// As in the engine: in a group that may not switch off, the last toggle on stays on; turning one
		// on turns the others off; onValueChanged only when the value changes.
		public bool isOn
		{
			get { return on; }
			set
			{
				bool was = on;
				on = value;
				if (group != null && isActiveAndEnabled && (on || (!group.allowSwitchOff && !group.AnyTogglesOn())))
				{
					on = true;
					group.NotifyToggleOn(this);
				}
				if (on != was) onValueChanged.Invoke(on);
			}
		}
	}

	public class ToggleGroup : Behaviour
	{
		public bool allowSwitchOff;
		IEnumerable<Toggle> Toggles()
		{
			foreach (Toggle t in FindObjectsOfType<Toggle>()) if (t.group == this && t.enabled) yield return t;
		}
		public bool AnyTogglesOn() { foreach (Toggle t in Toggles()) if (t.isOn) return true; return false; }
		public void NotifyToggleOn(Toggle toggle) { foreach (Toggle t in Toggles()) if (t != toggle) t.isOn = false; }
	}
}
