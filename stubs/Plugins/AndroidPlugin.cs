// A plain stand-in of the maker's Android plugin: the ordinary (not Amazon) build, sign-in state from PluginScript, logged leaderboards.
using UnityEngine;

public static class AndroidPlugin {
	public static class Core {
		public static bool IsAmazon() { return false; }
	}

	public static class GameServices {
		public static bool isSignedIn() { return PluginScript.Instance.isSignedIn(); }

		public static class Leaderboards {
			public static void show(string id) { Debug.Log("Leaderboards.show " + id); }
		}
	}
}
