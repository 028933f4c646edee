using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays clips from Resources "sounds/&lt;name&gt;" on AudioSources of its own object: one looping
/// source for music, a few for effects. No scene places it, so instance makes it on first use and
/// keeps it across scenes.
/// </summary>
public class MusicManager : MonoBehaviour {

	private static MusicManager _instance;

	public static MusicManager instance {
		get {
			if (_instance == null) {
				GameObject go = new GameObject ("MusicManager");
				_instance = go.AddComponent<MusicManager> ();
				DontDestroyOnLoad (go);
			}
			return _instance;
		}
		set {
			_instance = value;
		}
	}

	private AudioSource bgm;
	private List<AudioSource> sfx = new List<AudioSource> ();
	private int nextSfx;

	/// <summary>
	/// Only while music is on (isSoundOn 0); the track already playing is left running.
	/// </summary>
	public void PlayBGM (string name) {
		if (GameData.getInstance ().isSoundOn != 0) {
			return;
		}
		if (bgm == null) {
			bgm = gameObject.AddComponent<AudioSource> ();
			bgm.loop = true;
		}
		if (bgm.isPlaying && bgm.clip != null && bgm.clip.name == name) {
			return;
		}
		bgm.clip = Resources.Load<AudioClip> ("sounds/" + name);
		if (bgm.clip != null) {
			bgm.Play ();
		}
	}

	/// <summary>
	/// Returns the source playing the effect, or null when effects are off (isSfxOn 1), the name is
	/// empty or no such clip exists. A free source is reused; with eight busy the oldest is taken.
	/// </summary>
	public AudioSource PlaySFX (string name) {
		if (GameData.getInstance ().isSfxOn != 0 || string.IsNullOrEmpty (name)) {
			return null;
		}
		AudioClip clip = Resources.Load<AudioClip> ("sounds/" + name);
		if (clip == null) {
			return null;
		}
		AudioSource source = sfx.Find (s => !s.isPlaying);
		if (source == null && sfx.Count < 8) {
			source = gameObject.AddComponent<AudioSource> ();
			sfx.Add (source);
		}
		if (source == null) {
			source = sfx [nextSfx];
			nextSfx = (nextSfx + 1) % sfx.Count;
		}
		source.clip = clip;
		source.Play ();
		return source;
	}

	public void StopBGM () {
		if (bgm != null) {
			bgm.Stop ();
		}
	}

	public void StopAllSFX () {
		foreach (AudioSource source in sfx) {
			source.Stop ();
		}
	}
}
