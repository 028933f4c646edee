// Stand-in for the Unity engine's audio (no engine here, no sound device): what plays is only recorded.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		// host: clip names in the order they were played (cleared by Engine.Reset)
		public static readonly List<string> Played = new List<string>();

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		// Clips have no length here: a source plays until stopped.
		public bool isPlaying { get; private set; }

		public void Play()
		{
			if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
			if (clip == null) return;
			isPlaying = true;
			Played.Add(clip.name);
		}
		public void Stop() { isPlaying = false; }

		protected internal override void CopyFrom(Component source) { isPlaying = false; }
	}
}
