using UnityEngine;

/// <summary>
/// Scene-persistent holder of the game's achievement ids. Each static flag stays true until its
/// achievement is sent, so nothing is sent twice in a session.
/// </summary>
public class AchievementsManager : MonoBehaviour {

	[Header("Achievements")]
	public string fast = "fast";
	public string fastService = "fastService";
	public string green = "green";
	public string happy = "happy";
	public string threeStars = "threeStars";
	public string noob = "noob";
	public string betterTaste = "betterTaste";
	public string yummy = "yummy";
	public string superYummy = "superYummy";
	public string stock = "stock";
	public string tallCupcake = "tallCupcake";
	public string moreGames = "moreGames";
	public string social = "social";
	public string share = "share";
	public string newsLetter = "newsLetter";

	public static bool _fast = true, _fastService = true, _green = true, _happy = true, _threeStars = true,
		_noob = true, _betterTaste = true, _yummy = true, _superYummy = true, _stock = true, _tallCupcake = true;

	private static AchievementsManager _instance;
	public static AchievementsManager Instance {
		get {
			if(_instance == null) {
				_instance = GameObject.FindObjectOfType<AchievementsManager>();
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

	public static void submitAchievement(string id) {
		PluginScript.Instance.submitAchievement(id);
	}

	// A served cupcake with one layer of every rank is the tallest there is.
	public static void dropCupcakeLenght(int length) {
		if(length > (int)Item.Rank.Toppings && _tallCupcake) {
			_tallCupcake = false;
			submitAchievement(Instance.tallCupcake);
		}
	}
}
