// A plain stand-in of the maker's saved-preferences library: key=value lines in the file named by PLAYER_PREFS_FILE.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

[Serializable]
public class PlayerPreferenceRoot {
	public string key;

	private static string _path;
	private static Dictionary<string, int> _values;

	private static string path {
		get { return Environment.GetEnvironmentVariable("PLAYER_PREFS_FILE") ?? "player.prefs"; }
	}

	// Reads the file again, as a new start of the program does.
	public static void Reload() {
		_path = path;
		_values = new Dictionary<string, int>();
		if(File.Exists(_path)) {
			foreach(string line in File.ReadAllLines(_path)) {
				int i = line.IndexOf('=');
				if(i > 0) _values[line.Substring(0, i)] = int.Parse(line.Substring(i + 1));
			}
		}
	}

	public static int GetInt(bool b, string key, int defaultValue) {
		if(_path != path) Reload();
		int v;
		return _values.TryGetValue(key, out v) ? v : defaultValue;
	}

	public static void SetInt(bool b, string key, int value) {
		if(_path != path) Reload();
		_values[key] = value;
		File.WriteAllLines(_path, _values.Select(p => p.Key + "=" + p.Value));
	}
}

[Serializable]
public class PlayerPreference : PlayerPreferenceRoot {
	public int defaultValue;
	public int val {
		get { return GetInt(true, key, defaultValue); }
		set { SetInt(true, key, value); }
	}
}

[Serializable]
public class PlayerPreferenceTransaction : PlayerPreference {
}

[Serializable]
public class PlayerPreferenceBool : PlayerPreferenceRoot {
	public bool defaultValue;
	public bool val {
		get { return GetInt(true, key, defaultValue ? 1 : 0) == 1; }
		set { SetInt(true, key, value ? 1 : 0); }
	}
}

[Serializable]
public class PlayerPreferenceArrayInt : PlayerPreferenceRoot {
	public int defaultValue;
	public int this[int i] {
		get { return GetInt(true, key + "." + i, defaultValue); }
		set { SetInt(true, key + "." + i, value); }
	}
}
