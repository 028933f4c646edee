// Stand-in for the Unity engine's PlayerPrefs (no engine here): keys kept in a text file (FilePath, settable),
// read when first used or when FilePath changes, written on every change and Save.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static string filePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.prefs");
		static Dictionary<string, object> values;

		public static string FilePath { get { return filePath; } set { filePath = value; values = null; } }

		// One line a key: type letter (i, f, s), tab, key, tab, value with \ \n \t escaped.
		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (!File.Exists(filePath)) return values;
				foreach (string line in File.ReadAllLines(filePath))
				{
					string[] parts = line.Split('\t');
					if (parts.Length != 3) continue;
					string key = Unescape(parts[1]), text = Unescape(parts[2]);
					if (parts[0] == "i") values[key] = int.Parse(text, CultureInfo.InvariantCulture);
					else if (parts[0] == "f") values[key] = float.Parse(text, CultureInfo.InvariantCulture);
					else values[key] = text;
				}
				return values;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\t", "\\t"); }
		static string Unescape(string s) { return s.Replace("\\\\", "\u0001").Replace("\\n", "\n").Replace("\\t", "\t").Replace("\u0001", "\\"); }

		public static void Save()
		{
			string Line(KeyValuePair<string, object> kv)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				return type + "\t" + Escape(kv.Key) + "\t" + Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(filePath));
			Directory.CreateDirectory(dir);
			File.WriteAllLines(filePath, Values.Select(Line));
		}

		/// <summary>
		/// Every change writes the whole file at once, since Set, DeleteKey and DeleteAll all call
		/// Save. Unity keeps changes in memory and writes them on Save or when the application
		/// quits.
		/// </summary>
		static void Set(string key, object value) { Values[key] = value; Save(); }
		static T Get<T>(string key, T defaultValue) { return Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
	}
}
