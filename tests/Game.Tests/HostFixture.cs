/*
 * Gives each host test a fresh in-process start. The first call to Start snapshots every static
 * field of the game's assembly that is not const or readonly, skipping open generic types. Each
 * call then resets the engine loop, writes copies of those snapshots back, and points the saved
 * preferences at a new uniquely named temp file, prefilled when text is given. It then reloads the
 * preferences and returns a new HostSession. Play, Saved, Logged and Get read the results of a
 * session.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

// A fresh start in-process: no objects, new empty saved preferences, the game's statics as at
// first use, then the host loads the first scene.
public static class HostFixture
{
	static List<Tuple<FieldInfo, object>> _statics;

	public static HostSession Start(string savedPrefs = null)
	{
		// The snapshot is taken only once, so later tests restore the values from the first start,
		// not ones changed by a test before them.
		if (_statics == null)
			_statics = typeof(GameManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
				.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				.Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => Tuple.Create(f, Copy(f.GetValue(null)))).ToList();
		EngineLoop.Reset();
		// Each restore writes a new copy, so a test that fills an array or list does not change
		// the snapshot.
		foreach (var s in _statics) s.Item1.SetValue(null, Copy(s.Item2));
		string file = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
		if (savedPrefs != null) File.WriteAllText(file, savedPrefs);
		Environment.SetEnvironmentVariable("PLAYER_PREFS_FILE", file);
		PlayerPreferenceRoot.Reload();
		return new HostSession();
	}

	static object Copy(object v)
	{
		// Arrays and generic lists get a shallow copy through Clone or the list's collection
		// constructor. Every other value is returned as it is, so any other object is shared.
		if (v is Array a) return a.Clone();
		if (v is IList l && v.GetType().IsGenericType) return Activator.CreateInstance(v.GetType(), l);
		return v;
	}

	// Runs commands separated by ';' and returns their output.
	public static string Play(this HostSession s, string script)
	{
		// Outputs that are empty strings are dropped, and the rest are joined one per line.
		return string.Join("\n", script.Split(';').Select(c => s.Run(c)).Where(o => o != ""));
	}

	public static string Saved() { return File.ReadAllText(Environment.GetEnvironmentVariable("PLAYER_PREFS_FILE")); }

	public static bool Logged(string line) { return EngineLoop.log.Contains(line); }

	public static T Get<T>(string name) where T : Component
	{
		GameObject go = HostSession.Find(name);
		return go == null ? null : go.GetComponent<T>();
	}
}
