using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Day choice, reached from Home's Play once a day has been won. It lists the days reached so far
/// with their best stars; choosing one plays it, and Shop opens the shop of the Game scene.
/// </summary>
public class LevelSelectorTest : GameStage {

	[Header("Level Selector")]
	// Inactive template of the day buttons, cloned once per day as a child of this stage.
	public MenuButton2D dayButton;
	public int columns = 6;
	public Vector2 spacing = new Vector2(120, 80);

	public ResetPopup resetPopup;

	/// <summary>
	/// Static, so it survives the load of the Game scene and the way back.
	/// </summary>
	public static bool gotoShop = false;

	private static LevelSelectorTest _instance = null;
	public static LevelSelectorTest Instance {
		get {
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType(typeof(LevelSelectorTest)) as LevelSelectorTest;
			}

			return _instance;
		}
	}

	// Indexed by day.
	private List<MenuButton2D> _days = new List<MenuButton2D>();


	protected override void Awake() {
		if(_instance == null) {
			_instance = this;
		}

		base.Awake();
	}


	public override void show(bool toFront = true) {
		Background.Instance.setBackground(background);
		base.show(toFront);
		// After base.show, so the new buttons wake in an active stage.
		refresh();
	}

	protected override void setActivated(bool active) {
		base.setActivated(active);

		foreach(MenuButton2D day in _days) {
			day.setActivated(active);
		}
	}

	public override void onResize() {
	}

	public override void back() {
		PluginScript.Instance.track("levelselector/back");
		backToHome();
	}

	public override void buttonsHandler(MenuButton2D button) {
		switch(button.type) {
		case MenuButton2D.Types.Play:
			PluginScript.Instance.track("levelselector/play");
			GameManager.currentDay = _days.IndexOf(button);
			SoundManager.Instance.StopMusic(SoundManager.Instance.musicMenus, 1.5f);
			loadGame();
			break;

		case MenuButton2D.Types.Shop:
			PluginScript.Instance.track("levelselector/shop");
			gotoShop = true;
			loadGame();
			break;

		case MenuButton2D.Types.Back:
			backToHome();
			break;

		case MenuButton2D.Types.ResetGame:
			SoundManager.Instance.PlaySound(SoundManager.Instance.menuButton);
			deactivate();
			resetPopup.show();
			break;

		case MenuButton2D.Types.Yes:
			PluginScript.Instance.track("levelselector/reset");
			PrefManager.Instance.clearDatas();
			refresh();
			resetPopup.hide();
			break;

		case MenuButton2D.Types.No:
			resetPopup.hide();
			break;
		}
	}

	public override void onFaderFinish() {
		base.onFaderFinish();

		if(_nextStage == null && ToonFader.Instance.isOpaque()) {
			Application.LoadLevel("Game");
		}
	}


	/// <summary>
	/// One button per day from 0 to maxPlayedDay, never past the last day, labelled with the day
	/// and its best stars.
	/// </summary>
	private void refresh() {
		foreach(MenuButton2D day in _days) {
			Destroy(day.gameObject);
		}
		_days.Clear();

		int last = Mathf.Clamp(PrefManager.Instance.maxPlayedDay, 0, GameManager.Instance.dayMax - 1);

		for(int i = 0; i <= last; i++) {
			GameObject go = Instantiate(dayButton.gameObject);
			go.name = "Day#" + i;
			go.transform.SetParent(transform);
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = dayButton.transform.localPosition + new Vector3((i % columns) * spacing.x, -(i / columns) * spacing.y, 0);
			go.SetActive(true);

			MenuButton2D button = go.GetComponent<MenuButton2D>();
			button.setLabel(((i == 0 ? TextManager.translate["res_training"] : TextManager.translate["res_gameday"].Replace("%1d", i.ToString()))
				+ " " + new string('*', PrefManager.Instance.getDayStars(i))).TrimEnd());
			button.setActivated(_activated);
			button.GetComponent<Button>().onClick.AddListener(() => buttonsHandler(button));

			_days.Add(button);
		}
	}

	/// <summary>
	/// A null next stage makes onFaderFinish load the "Game" scene.
	/// </summary>
	private void loadGame() {
		deactivate();
		_navigateBack = false;
		_nextStage = null;
		SoundManager.Instance.PlaySound(SoundManager.Instance.menuFront);
		hide();
	}

	private void backToHome() {
		deactivate();
		_navigateBack = true;
		_nextStage = HomeUI.Instance;
		SoundManager.Instance.PlaySound(SoundManager.Instance.menuBack);
		hide();
	}
}
