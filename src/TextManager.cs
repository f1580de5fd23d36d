using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The game's texts by key, read once from Resources/texts.txt (one "key=text" a line, '#' starts a comment).
/// </summary>
public static class TextManager {

	public static readonly Dictionary<string, string> translate = load();

	private static Dictionary<string, string> load() {
		Dictionary<string, string> texts = new Dictionary<string, string>();
		foreach(string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "texts.txt"))) {
			int i = line.IndexOf('=');
			if(i > 0 && !line.StartsWith("#")) texts[line.Substring(0, i)] = line.Substring(i + 1);
		}
		return texts;
	}
}
