/*
 * Holds the tuning values and the static state of the day being played, as a singleton kept across
 * scene loads. initDay derives the game type from the day, resets the counters and calls
 * setCurrentDay. setCurrentDay turns the day into a 0–1 difficulty, from which goals, star
 * thresholds, customer count, game time and order time are interpolated. During play,
 * validateOrder and unvalidateOrder update money, tips and the score in the way the game type
 * requires, and push the results to the counters and GameUI.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	[Header("Triche")]
	public bool cheat;
	public int baseMoney;
	public bool unlockAllItems;
	public bool unlockAllDays;
	public bool allItemLevelMax;
	public bool tapToUnlockAllDays;

	[Header("Affichage des popups auto de ADS Good/Bad Job")]
	public bool autoPopupGoodjob;
	public bool autoPopupBadjob;

	[Header("Infos de la partie en cours")]
	public GameType gameType;
	[Range(0,1)] public float currentDifficulty;

	/// <summary>
	/// The static fields below outlive any instance and scene, and describe the day in progress.
	/// </summary>
	public static bool runOnce = true;
	public static int currentDay = -1;
	public int startDay = -1;
	[Header("Jour d'augmentation du nombre de clients à 2, 3, 4 et 5")]
	public int[] maxCustomers;
	public static int currentMaxCustomers = 1;

	public bool gameTimed = true;

	//min & max
	[Header("Données Min / Max")]
	public 	int dayMax = 360;
	public int satisfactionMin = 100;
	public int satisfactionMax = 500;
	public int customersMin = 12;
	public int customersMax = 25;
	public int moneyMin = 100;
	public int moneyMax = 5000;

	[Header("Définition des temps Ingame (en sec.)")]
	public float gameTimeMin = 120f; // 2 min
	public float gameTimeMax = 180f; // 3 min
	/// <summary>
	/// Min exceeds max here, so the order time falls from 35 s to 25 s as difficulty rises.
	/// </summary>
	public float orderTimeMin = 35f;
	public float orderTimeMax = 25f;

	[Header("Min et max du random d'arrivée des clients simultanés")]
	public float customersInMin = 15f;
	public float customersInMax = 60f;
	public static float randomBuddy = 50f;
	public float customersDelay = 5f;
	public float customersRange = 2f;

	[Header("Multiplicateur d'argent pour les étoiles")]
	public float starFactor1 = 1f;
	public float starFactor2 = 1.3f;
	public float starFactor3 = 1.5f;

	[Header("Gestion des pourboires")]
	public float tipsFactorMin = 0f;
	public float tipsFactorMax = 0.5f;
	public float tipsTimeMin = 0.35f;
	public float tipsTimeMax = 1f;

	[Header("Satisfaction des commandes")]
	public float satisfactionBest = 0.75f;
	public float satisfactionHigh = 0.5f;
	public float satisfactionMiddle = 0.3f;
	public float satisfactionLow = 0.1f;

	[Header("Points donnés par la satisfaction des clients")]
	public int satisfactionBonus = 5;
	public int satisfactionMalus = -5;
	public int satisfactionFail = -10;

	[Header("Barre de satisfaction")]
	public float satisfactionBar = 1.2f;

	public static int goal = 0;
	public static int goalStart = 0;
	public static int goalMoney = 0;
	public static int starGoal1 = 0;
	public static int starGoal2 = 0;
	public static int starGoal3 = 0;
	public static int gameMoney = 0;
	public static int gameTips = 0;
	public static int gameScore = 0;

	[Header("Gestion des Bonus")]
	public int adsMaxToReplay = 0;
	public float timeAddedByAds = 30f;
	public int creditAddedByAds = 100;
	public static int adsViewedToReplay = 0;

	[Header("Gestion du Tuto")]
	public float tutoGainMultiply = 1.2f;

	[Header("Ask For Rate")]
	public int ask4RateRange = 5;

	private static GameManager _instance;
	public static GameManager Instance {
		get {
			if(_instance == null) {
				_instance = GameObject.FindObjectOfType<GameManager>();
			}

			return _instance;
		}
	}
	
	void Awake() {
		// The first instance survives scene loads; any later copy destroys its whole GameObject
		// immediately and returns.
		if(_instance == null) {
			_instance = this;
			
			DontDestroyOnLoad(this);
		} else {
			if(_instance != this) {
				DestroyImmediate(this.gameObject);
				return;
			}
		}
	}

	#region getters
	public static int gameGain {
		get {
			return gameMoney + gameTips;
		}
	}

	/// <summary>
	/// Never below 1 star, even when gain is under starGoal1. With goalMoney 1000 and factors
	/// 1/1.3/1.5, the thresholds are 1000/1300/1500, so a gain of 1400 gives 2 stars and a gain of
	/// 200 gives 1.
	/// </summary>
	public static int gameStars {
		get {
			if(gameGain >= starGoal3) {
				return 3;
			} else if(gameGain >= starGoal2) {
				return 2;
			} else if(gameGain >= starGoal1) {
				return 1;
			} else {
				return 1;
			}
		}
	}
	#endregion

	#region juicy

	//initialise la journée courante
	public void initDay() {
		// gameType must be set before setCurrentDay, because getGoal branches on it; calling
		// setCurrentDay alone keeps the previous type.
		gameType = getGameType ();
			
		gameMoney = 0;
		gameTips = 0;
		gameScore = 0;

		setCurrentDay (currentDay);

		// Training mode plays untimed.
		gameTimed = !GameUI.trainingMode;
	}

	//défini la journée courante
	public void setCurrentDay(int day) {
		currentDay = day;
		currentDifficulty = getDayFactor (day);

		getGoal ();
		setCustomers ();
	}

	// detrmine le type de jeu de la journée courante : Money, Customers ou Satisfaction
	public GameType getGameType() {
		// The enum order maps days in cycle: day 7 gives 7 % 3 = 1, Customers. The default day -1
		// gives -1, which matches no case, so getGoal takes its default Satisfaction branch.
		return (GameType) (currentDay % 3);
	}

	// détermine la durée du jeu
	public float getGameTime () {
		// Rounds down to a multiple of 5 s. For example, difficulty 0.1 gives 126 s, Floor(25.2) =
		// 25, so 125 s.
		float time = Mathf.Lerp (gameTimeMin, gameTimeMax, currentDifficulty);

		// on arrondi à 5 sec.
		int rest = Mathf.FloorToInt(time / 5);

		return rest * 5f;
	}

	// détermine le temps qu'on les gens sont près à attendre
	public float getOrderTime() {
		return Mathf.Lerp (orderTimeMin, orderTimeMax, currentDifficulty);
	}

	// calcul de l'objectif à atteindre dans la journée
	public void getGoal() {
		// goalMoney is computed for every game type because the star thresholds below use it.
		goalMoney = Mathf.RoundToInt(Mathf.Lerp (moneyMin, moneyMax, currentDifficulty));
		switch (gameType) {

		// score de satisfaction
		case GameType.Satisfaction:
		default:
			goal = Mathf.RoundToInt(Mathf.Lerp(satisfactionMin, satisfactionMax, currentDifficulty));
			// Satisfaction days start the counter at half the goal. For example, difficulty 0
			// gives goal 100 and a start of 50.
			goalStart = Mathf.RoundToInt(goal/2f);
			break;

		// nombre de clients
		case GameType.Customers:
			goal = Mathf.RoundToInt(Mathf.Lerp(customersMin, customersMax, currentDifficulty));
			goalStart = 0;
			break;

		// somme d'argent gagnée
		case GameType.Money:
			goal = goalMoney;
			goalStart = 0;
			break;
		}

		// calcul du seuil pour les étoiles à atteindre selon la difficulté (pour atteindre la goalMoney)
		starGoal1 = Mathf.RoundToInt(goalMoney * starFactor1);
		starGoal2 = Mathf.RoundToInt(goalMoney * starFactor2);
		starGoal3 = Mathf.RoundToInt(goalMoney * starFactor3);
	}

	// définition du nombre max de clients pour la journée selon la difficulté
	public void setCustomers() {
		// With maxCustomers {3, 10, 20, 40}, day 12 reaches entries 0 and 1, so the cap ends at 1
		// + 2 = 3.
		currentMaxCustomers = 1;
		for(int i = 0; i < maxCustomers.Length; i++) {
			if(currentDay >= maxCustomers[i]) {
				currentMaxCustomers = i + 2;
			}
		}
			
		randomBuddy = Mathf.Lerp (customersInMin, customersInMax, currentDifficulty);
	}

	// gestion en jeu

	// validation de l'order
	public void validateOrder() {
		// check tuto mode gain multiplier if active
		float tutoFactor = GameUI.trainingMode ? Instance.tutoGainMultiply : 1;

		gameMoney += Mathf.RoundToInt (OrderManager.Instance.lastOrderPrice * tutoFactor);
		gameTips += Mathf.RoundToInt (OrderManager.Instance.lastOrderTips * tutoFactor);

		// maj du score selon le type de jeu
		switch(gameType) {
		// Satisfaction mirrors the counter's total; Customers counts orders; Money mirrors
		// gameGain.
		case GameType.Satisfaction:
			GoalCounter.Instance.satisfaction += OrderManager.Instance.lastOrderSatisfaction;
			GainIndicators.Instance.showSatisfaction(OrderManager.Instance.lastValidateOrderId, OrderManager.Instance.lastOrderSatisfaction);
			gameScore = GoalCounter.Instance.satisfaction;
				break;

		case GameType.Customers:
			gameScore++;
			GoalCounter.Instance.validateOrder(1);
				break;

		case GameType.Money:
			gameScore = gameGain;
			GoalCounter.Instance.validateOrder(OrderManager.Instance.lastOrderGain);
				break;
		}
		
		GainIndicators.Instance.showGain(OrderManager.Instance.lastValidateOrderId, OrderManager.Instance.lastOrderPrice + OrderManager.Instance.lastOrderTips);

		MoneyCounter.Instance.money = gameGain;
		GameUI.Instance.onValidateOrder (OrderManager.Instance.lastValidateOrderId);

		PrefManager.Instance.cupcakesBaked.val ++;

		if(currentDay>0)
		{
			PrefManager.Instance.myFirstCupcake.val ++;
		}

		// check fast service
		if (OrderManager.Instance.lastOrderElapsedTime <= 2 && currentDay > 0) GameUI.Instance.fastServedOrder++;
	}

	// non validation de l'order
	public void unvalidateOrder(int id) {
		
		// maj du score selon le type de jeu
		switch(gameType) {
		case GameType.Satisfaction:
			// Only satisfaction days lose points for a failed order; other types just notify
			// GameUI.
			GoalCounter.Instance.satisfaction += satisfactionFail;
			GainIndicators.Instance.showSatisfaction(id, satisfactionFail);
			break;
			
		default:break;
		}
		GameUI.Instance.onUnvalidateOrder(id);
	}
	#endregion

	#region queries
	public static bool isAdsToReplayLeft() {
		// For example, with a cap of 2, the view counts 0 and 1 allow a replay and 2 does not.
		return adsViewedToReplay < Instance.adsMaxToReplay || Instance.adsMaxToReplay == 0;
	}

	public static bool isAmazon() {
		return AndroidPlugin.Core.IsAmazon();
	}
	#endregion

	#region utils
	private float getDayFactor(int day) {
		// Day 1 maps to 0 and day 181 to 0.5 when dayMax is 360. Mathf.Lerp clamps, so day 0 gives
		// 0 and days past dayMax + 1 give 1.
		float dayFactor = (float)(day-1) / (float)dayMax;
		return Mathf.Lerp(0f, 1f, dayFactor);
	}
	#endregion

	#region enums
	public enum GameType {
		Money,
		Customers,
		Satisfaction
	}
	#endregion
}
