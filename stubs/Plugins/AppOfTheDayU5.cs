// A plain stand-in of the maker's "app of the day" promotion service: each call is logged.
using UnityEngine;

public class AppOfTheDayU5 : MonoBehaviour {

	private static AppOfTheDayU5 _instance;
	public static AppOfTheDayU5 Instance {
		get {
			if(_instance == null) {
				_instance = GameObject.FindObjectOfType<AppOfTheDayU5>();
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

	public void Clicked() { Debug.Log("Clicked"); }
}
