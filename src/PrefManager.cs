/*
 * Exposes the saved progress through PlayerPreference fields, as a singleton kept across scene
 * loads. Settings such as music, sound and rating are static properties read straight from
 * PlayerPreferenceRoot. The progress setters only raise values: the top played day, item levels
 * and per-day stars never go down through them. clearDatas is the one path that lowers them,
 * resetting saved and in-memory item levels together.
 */
using UnityEngine;

public class PrefManager : MonoBehaviour {

	/// <summary>
	/// Only the kept first instance runs clearDatas on wake.
	/// </summary>
	public bool clearDatasOnStart;

	[Header("Player Prefs customs")]
	public PlayerPreferenceTransaction currentMoney;
	public PlayerPreference topDayPlayed;
	public PlayerPreference cupcakesBaked;
	public PlayerPreference cupcakeTrashed;
	public PlayerPreference myFirstCupcake;
	public PlayerPreference superStars;
	public PlayerPreferenceBool shopTutoPassed;

	[Header("Tableau des niveaux d'items")]
	public PlayerPreferenceArrayInt itemsLevel;

	[Header("Tableau des plus haut scores de journées")]
	public PlayerPreferenceArrayInt daysMaxScore;

	[Header("Tableau du nombre d'étoiles max par journées")]
	public PlayerPreferenceArrayInt daysMaxStars;

	public static bool HalloweenMode = false;

	private static PrefManager _instance;
	public static PrefManager Instance {
		get {
			if(_instance == null) {
				_instance = GameObject.FindObjectOfType<PrefManager>();
			}
			
			return _instance;
		}
	}

	void Awake() {
		if(_instance == null) {
			_instance = this;

			DontDestroyOnLoad(this);

			if(clearDatasOnStart) {
				clearDatas();
			}
		} else {
			if(_instance != this) {
				DestroyImmediate(this.gameObject);
				return;
			}
		}

	}

	/// <summary>
	/// Puts the saved progress back to its defaults: money, days, stars, item levels, counters and
	/// the shop tutorial. Settings are kept.
	/// </summary>
	public void clearDatas() {
		// The six counters go back to their own defaults.
		foreach(PlayerPreference p in new PlayerPreference[] { currentMoney, topDayPlayed, cupcakesBaked, cupcakeTrashed, myFirstCupcake, superStars }) {
			p.val = p.defaultValue;
		}
		shopTutoPassed.val = shopTutoPassed.defaultValue;

		for(int i = 0; i < Item.TOTAL_ITEMS; i++) {
			itemsLevel[i] = itemsLevel.defaultValue;
			// The in-memory levels go back to a first start's too, or the shop would keep the old ones.
			ItemsManager.itemsLevel[i] = ItemsManager.unlockedItems.Contains((Item.Type)i) ? 0 : -1;
		}
		// The bound is inclusive, covering days 0 to dayMax, the same range that getDayStars and
		// setDayStars accept.
		for(int i = 0; i <= GameManager.Instance.dayMax; i++) {
			daysMaxStars[i] = daysMaxStars.defaultValue;
		}
	}

	//getters, setters

	public static bool isFirstSignIn {
		get {
			// The default of 1 makes the flag true until it is first set to false.
			return PlayerPreferenceRoot.GetInt (true, "firstSignIn", 1) == 1;
		}
		set {
			PlayerPreferenceRoot.SetInt (true, "firstSignIn", (value ? 1 : 0));
		}
	}

	public static bool musicEnabled {
		get {
			return PlayerPreferenceRoot.GetInt(true, "musicEnabled", 1) == 1;
		}
		set {
			PlayerPreferenceRoot.SetInt(true, "musicEnabled", (value ? 1 : 0));
		}
	}

	public static bool soundEnabled {
		get {
			return PlayerPreferenceRoot.GetInt(true, "soundEnabled", 1) == 1;
		}
		set {
			PlayerPreferenceRoot.SetInt(true, "soundEnabled", (value ? 1 : 0));
		}
	}

	public int maxPlayedDay {
		get {
			return topDayPlayed.val;
		}
		set {
			// Only grows: with 12 stored, setting 10 is ignored and setting 15 is stored.
			if(maxPlayedDay >= value) {
				return;
			}
			topDayPlayed.val = value;
		}
	}

	public int totalMoney
	{
		get{
			return currentMoney.val;
		}
		set
		{
			currentMoney.val = value;
		}
	}

	public static bool noAsk4Rate {
		get {
			return PlayerPreferenceRoot.GetInt(true, "noAsk4Rate", 0) == 1;
		}
		set {
			PlayerPreferenceRoot.SetInt(true, "noAsk4Rate", (value ? 1 : 0));
		}
	}

	public static int goodJobNum {
		get {
			return PlayerPreferenceRoot.GetInt(true, "goodJobNum", 0);
		}
		set {
			PlayerPreferenceRoot.SetInt(true, "goodJobNum", value);
		}
	}

	public int getItemLevel (Item.Type type) {
		return getItemLevel ((int)type);
	}

	public int getItemLevel (int type) {
		return itemsLevel[type];
	}

	// The value passed must be greater than the previous one
	public void setItemLevel (Item.Type type, int value) {
		// The value is floored at -1, then never drops below the saved level. With 3 saved,
		// setting 1 keeps 3.
		value = Mathf.Clamp (value, -1, int.MaxValue);
		value = Mathf.Max (value, getItemLevel (type));
		itemsLevel[(int)type] = value;
	}

	// The value passed must be greater than the previous one
	public void setItemLevel (int type, int value) {
		value = Mathf.Clamp (value, -1, int.MaxValue);
		value = Mathf.Max (value, itemsLevel[type]);
		itemsLevel[type] = value;
	}

	public int getDayStars (int day) {
		// -1 lets callers tell an out-of-range day from 0 stars.
		if(day < 0 || day > GameManager.Instance.dayMax) {
			return -1;
		}
		return daysMaxStars[day];
	}

	public bool setDayStars (int day, int stars) {
		if(day < 0 || day > GameManager.Instance.dayMax) {
			return false;
		}
		// With 2 stars saved, setting 5 clamps to 3, is stored, and the method returns true.
		stars = Mathf.Clamp (stars, 0, 3);

		// update stars only if it's greater than actual
		if(daysMaxStars[day] < stars) {
			daysMaxStars[day] = stars;
			return true;
		}
		return false;
	}
}
