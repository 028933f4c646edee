// Stand-in for the Unity engine's Resources folder and TextAsset (no engine here): Resources/<path>.<any
// extension> beside the game assembly, names matched without regard to case; text files load as TextAsset, sounds as AudioClip (name only).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();
		static readonly string[] soundExtensions = { ".ogg", ".wav", ".mp3" };

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			if (loaded.TryGetValue((path, type), out Object asset)) return asset;
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			string baseName = Path.GetFileName(path);
			string file = Directory.Exists(dir)
				? Directory.GetFiles(dir).Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), baseName, StringComparison.OrdinalIgnoreCase) && !f.EndsWith(".meta")).OrderBy(f => f).FirstOrDefault()
				: null;
			if (file == null) return null;
			bool sound = soundExtensions.Contains(Path.GetExtension(file).ToLowerInvariant());
			if (type.IsAssignableFrom(typeof(AudioClip)) && (sound || type == typeof(AudioClip))) asset = new AudioClip(baseName);
			else if (type.IsAssignableFrom(typeof(TextAsset))) asset = new TextAsset(File.ReadAllText(file));
			else return null;
			asset.name = baseName;
			return loaded[(path, type)] = asset;
		}
	}
}
