// Stand-in for the localisation package: Language.Get reads "KEY=text" lines from the strings file
// copied beside the build.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Language
{
	static Dictionary<string, string> strings;

	public static string Get (string key)
	{
		if (strings == null) {
			strings = new Dictionary<string, string> ();
			foreach (string line in File.ReadAllLines (Path.Combine (AppContext.BaseDirectory, "Strings.txt"))) {
				int i = line.IndexOf ('=');
				if (i > 0)
					strings[line.Substring (0, i)] = line.Substring (i + 1);
			}
		}
		if (strings.TryGetValue (key, out string text))
			return text;
		Debug.LogWarning ("No string for key " + key);
		return key;
	}
}
