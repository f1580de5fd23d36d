// A plain stand-in of the maker's platform plugin (analytics, banner ads, store, social, sign-in, achievements): each call is logged.
using System;
using UnityEngine;

public class PluginScript : MonoBehaviour {

	[Serializable]
	public class Leaderboard {
		public string idAndroid;
	}

	public Leaderboard[] listLeaderboards = { new Leaderboard { idAndroid = "leaderboard_days" } };
	public string googlshare = "https://store.example/cupcakes";
	public string minipage = "https://minipage.example/cupcakes";

	private bool _signedIn;

	private static PluginScript _instance;
	public static PluginScript Instance {
		get {
			if(_instance == null) {
				_instance = GameObject.FindObjectOfType<PluginScript>();
			}
			return _instance;
		}
	}

	void Awake() {
		if(_instance == null) {
			_instance = this;
			DontDestroyOnLoad(this);
		} else if(_instance != this) {
			DestroyImmediate(this.gameObject);
		}
	}

	public void track(string eventPath) { Debug.Log("track " + eventPath); }
	public void showPub(int a = 0, int b = 0, int c = 0) { Debug.Log("showPub " + a + " " + b + " " + c); }
	public void hidePub(int a = 0) { Debug.Log("hidePub " + a); }
	public void rate() { Debug.Log("rate"); }
	public void showPromo() { Debug.Log("showPromo"); }
	public void showMoreGames() { Debug.Log("showMoreGames"); }
	public void showOtherGames() { Debug.Log("showOtherGames"); }
	public void showFacebook(string pageId) { Debug.Log("showFacebook " + pageId); }
	public void share(string text, string subject, string title, string url) { Debug.Log("share " + text + " | " + subject + " | " + title + " | " + url); }
	public void submitAchievement(string id) { Debug.Log("submitAchievement " + id); }
	public void showAchievements() { Debug.Log("showAchievements"); }

	public void GPGSLogin() {
		Debug.Log("GPGSLogin");
		_signedIn = true;
		CollectionEventManager.signInSucceeded();
	}

	public void GPGSLogout() {
		Debug.Log("GPGSLogout");
		_signedIn = false;
	}

	public bool isSignedIn() {
		return _signedIn;
	}
}
