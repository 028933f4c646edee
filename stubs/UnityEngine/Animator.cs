// Stand-in for the Unity engine's Animator (no engine here, no clips): triggers and parameters are recorded,
// and a scene may attach animation events ("after trigger T, message M after S seconds") that the frame loop sends.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		struct ClipEvent { public string trigger, message; public float seconds; }

		List<ClipEvent> events = new List<ClipEvent>();
		string pendingTrigger, pendingMessage;
		float pendingLeft;
		// triggers set while another's event was pending, one per name: each plays after the one before it
		List<string> held = new List<string>();
		Dictionary<string, float> floats = new Dictionary<string, float>();

		public float speed { get; set; } = 1;
		// host: every trigger set, in order
		public List<string> Triggers { get; private set; } = new List<string>();

		// host: after SetTrigger(trigger), send message to this object once seconds of animation time have passed.
		public void AddEvent(string trigger, string message, float seconds) { events.Add(new ClipEvent { trigger = trigger, message = message, seconds = seconds }); }

		public void SetTrigger(string name)
		{
			Triggers.Add(name);
			if (!isActiveAndEnabled || !events.Exists(e => e.trigger == name)) return;
			if (pendingMessage == null) Play(name);
			else if (name != pendingTrigger && !held.Contains(name)) held.Add(name);
		}

		void Play(string trigger)
		{
			ClipEvent e = events.Find(c => c.trigger == trigger);
			(pendingTrigger, pendingMessage, pendingLeft) = (trigger, e.message, e.seconds);
		}
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { float value; floats.TryGetValue(name, out value); return value; }

		protected internal override void CopyFrom(Component source)
		{
			pendingMessage = null;
			held.Clear();
			Triggers.Clear();
			speed = 1;   // runtime state, as in the engine
		}

		// Called by the engine stand-in once a frame with the scaled frame time.
		internal static void AdvanceAll(float scaledDt)
		{
			foreach (Animator a in FindObjectsOfType<Animator>())
			{
				if (!a.enabled || a.pendingMessage == null) continue;
				a.pendingLeft -= scaledDt * a.speed;
				if (a.pendingLeft > 1e-5f) continue;
				string message = a.pendingMessage;
				a.pendingMessage = null;
				if (a.held.Count > 0) { a.Play(a.held[0]); a.held.RemoveAt(0); }
				a.gameObject.SendMessage(message, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
