using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Announces the item unlocking on the day about to be played; leaving it starts that day.
/// </summary>
public class NewItemUI : GameStage {

	[Header("New Item")]
	public Text label;
	public Image icon;
	// Indexed by Item.Type.
	public Sprite[] sprites;

	private static NewItemUI _instance = null;
	public static NewItemUI Instance {
		get {
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType(typeof(NewItemUI)) as NewItemUI;
			}

			return _instance;
		}
	}


	protected override void Awake() {
		if(_instance == null) {
			_instance = this;
		}

		base.Awake();
	}


	/// <summary>
	/// The item is saved at level 0 unless owned already, since the GoodJob Continue path doesn't
	/// save it.
	/// </summary>
	public override void show(bool toFront = true) {
		Background.Instance.setBackground(background);

		Item.Type item = ItemsManager.getNewItem(GameManager.currentDay);
		PrefManager.Instance.setItemLevel(item, 0);

		label.text = TextManager.translate["res_newitem"];
		icon.sprite = sprites[(int)item];

		base.show(toFront);

		SoundManager.Instance.PlaySound(SoundManager.Instance.jingleNewItem, delay: 0);
	}

	public override void onResize() {
	}

	public override void back() {
		PluginScript.Instance.track("newitem/back");
		continueGame();
	}

	public override void buttonsHandler(MenuButton2D button) {
		switch(button.type) {
		case MenuButton2D.Types.Continue:
			PluginScript.Instance.track("newitem/continue");
			continueGame();
			break;
		}
	}


	/// <summary>
	/// GameUI.show then starts the day, as reinit or the first load left it to.
	/// </summary>
	private void continueGame() {
		deactivate();

		_nextStage = GameUI.Instance;

		hide();

		SoundManager.Instance.PlaySound(SoundManager.Instance.menuFront);
	}
}
