/*
 * End-of-game stage. Showing it hides the menu backdrop and plays a jingle. The Home button or
 * Escape returns to home by fading the screen in, after which the Menus scene is loaded with
 * HomeUI.backFromGame set.
 */
using UnityEngine;

public class EndGameUI : GameStage {

	private static EndGameUI _instance = null;
	public static EndGameUI Instance {
		get {
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType(typeof(EndGameUI)) as EndGameUI;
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
	
	protected override void Update () {
		base.Update();
	}
	
	
	private void Start() {
		if(!hideOnAwake) {
			// Passes true here, unlike this class's default of false for show.
			show(true);
		}
	}
	
	public override void show (bool toFront = false) {
		Background.Instance.hide();
		
		base.show(toFront);
		
		SoundManager.Instance.PlaySound(SoundManager.Instance.jingleNewItem, delay : 0);
	}
	
	public override void hide (bool toFront = false) {
		base.hide(toFront);
	}
	
	protected override void setActivated (bool active) {
		base.setActivated (active);
	}
	
	
	public override void onResize() {
	}
	
	public override void back() {
		PluginScript.Instance.track("endgame/back");
		returnToHome();
	}
	
	public override void buttonsHandler(MenuButton2D button) {				
		switch(button.type) {
		case MenuButton2D.Types.Home:
			PluginScript.Instance.track("endgame/home");
			returnToHome();
			break;
		}
	}
	
	
	public override void onFaderFinish() {
		base.onFaderFinish();
		
		// Runs after the base handler, which has already activated this stage or moved on to the
		// next one; only an opaque fader, reached by a fade-in such as the one returnToHome
		// starts, triggers the scene load.
		if (ToonFader.Instance.isTransparent()) {
			// do nothing
		} else {
			HomeUI.backFromGame = true;
			Application.LoadLevel("Menus");
		}
	}
	
	public void returnToHome() {
		// Buttons and Escape are disabled first, so a second press cannot start another return
		// during the fade.
		deactivate();
		
		_nextStage = HomeUI.Instance;
		
		hide();
		
		SoundManager.Instance.PlaySound(SoundManager.Instance.menuBack, delay: 0);
	}
}
