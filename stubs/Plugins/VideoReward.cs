// A plain stand-in of the maker's rewarded-video service: ready and Finished unless the host or a test says otherwise.
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class VideoReward : MonoBehaviour {

	public static bool ready = true;
	public static ShowResult answer = ShowResult.Finished;

	private static VideoReward _instance;
	public static VideoReward Instance {
		get {
			if(_instance == null) {
				_instance = GameObject.FindObjectOfType<VideoReward>();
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

	public bool IsReady() {
		return ready;
	}

	public void Show(Action<ShowResult> onResult) {
		Debug.Log("Show " + answer);
		onResult(answer);
	}
}
