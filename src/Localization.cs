using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// UI strings from Resources/lang/&lt;system language&gt;, English when that table is missing. A
/// table is a "key,text" header then one key,text per line; the text is everything after the first
/// comma. A key not in the table is returned as it is.
/// </summary>
public class Localization : Singleton<Localization> {

	private Dictionary<string, string> table;

	public string GetString (string key) {
		if (table == null) {
			load ();
		}
		string text;
		if (table.TryGetValue (key, out text)) {
			return text;
		}
		return key;
	}

	private void load () {
		table = new Dictionary<string, string> ();
		TextAsset ta = Resources.Load<TextAsset> ("lang/" + Application.systemLanguage);
		if (ta == null) {
			ta = Resources.Load<TextAsset> ("lang/English");
		}
		if (ta == null) {
			return;
		}
		string[] lines = ta.text.Split ('\n');
		for (int i = 1; i < lines.Length; i++) {
			int comma = lines [i].IndexOf (',');
			if (comma > 0) {
				table [lines [i].Substring (0, comma)] = lines [i].Substring (comma + 1).TrimEnd ('\r');
			}
		}
	}
}
