// Plain stand-in of Unity's API: Time, Screen, Input, Application, Debug, ShowResult.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Escape = 27 }

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get { return deltaTime; } }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 here; Unity reports the real screen size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public static class Input
	{
		internal static bool held, pressed;
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; internal set; }
		public static bool multiTouchEnabled { get; set; } = true;
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && pressed; }
	}

	public static class Application
	{
		/// <summary>
		/// Always true here; Unity gives false outside Play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static void LoadLevel(string name) { EngineLoop.pendingLoad = name; }
		public static void Quit() { EngineLoop.quitRequested = true; }
		/// <summary>
		/// Only logs the URL; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			string s = message == null ? "Null" : message.ToString();
			System.Console.WriteLine(s);
			EngineLoop.log.Add(s);
		}
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }
}
