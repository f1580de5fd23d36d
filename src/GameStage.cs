/*
 * Base class for full-screen menu stages. show enables the stage, sets up the title bar and fades
 * ToonFader out; when that fade finishes, the stage's buttons are activated. hide fades ToonFader
 * in, and when that finishes nextStage disables this stage and shows _nextStage. onFaderFinish
 * stays subscribed to ToonFader through both fades until nextStage removes it.
 */
using UnityEngine;

public abstract class GameStage : MonoBehaviour {
	
	[Header("Game Stage")]
	public Background.BGTypes background;

	public bool hideOnAwake;
	
	public MenuButton2D[] buttons;
	
	public bool titleBar = true;
	
	public Color titleBarColor = Color.white;
	
	
	protected bool _activated = false;
	protected bool _navigateBack = false;

	protected GameStage _nextStage;
	
	
	public abstract void onResize();
	public abstract void back();
	public abstract void buttonsHandler(MenuButton2D button);
	
	
	protected virtual void Awake() {
		// Subclasses get onResize calls whenever CameraUI reports a change.
		CameraUI.Instance.onChange += onResize;
		
		Input.multiTouchEnabled = false;
		
		if(hideOnAwake) {
			gameObject.SetActive(false);
		}
	}
	
	protected virtual void Update () {
		// Escape only reaches back while the stage is activated, which is after its fade-out has
		// finished.
		if(Input.GetKeyDown(KeyCode.Escape) && _activated) {
			back();
		}
	}
	
	
	public bool visible {
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive(value); }
	}
	
	
	public virtual void show(bool toFront = true) {
		deactivate();
		
		gameObject.SetActive(true);
		
		_nextStage = null;
		
		TitleBar.Instance.visible = titleBar;
		if(titleBar)
			TitleBar.Instance.color = titleBarColor;

		ToonFader.Instance.onFinish += onFaderFinish;
		ToonFader.Instance.fadeOut(toFront);
	}
	
	public virtual void hide(bool toFront = true) {
		ToonFader.Instance.fadeIn(toFront);
	}
	
	public virtual void activate() {
		setActivated(true);
	}
	
	public virtual void deactivate() {
		setActivated(false);
	}
	
	protected virtual void setActivated(bool active) {
		_activated = active;
		
		foreach(MenuButton2D button in buttons) {
			if(button != null) {
				button.setActivated(active);
			}
		}
	}
	
	public virtual void onFaderFinish() {
		// Ignores fader callbacks once this stage is disabled, since other stages use the same
		// onFinish.
		if(!gameObject.activeSelf)return;
		
		if (ToonFader.Instance.isTransparent()) {
			activate();
		} else {
			nextStage();
		}
	}
	
	public virtual void nextStage() {
		ToonFader.Instance.onFinish -= onFaderFinish;

		gameObject.SetActive(false);
		
		if(_nextStage != null) {
			// The next stage receives _navigateBack as its toFront flag.
			_nextStage.show(_navigateBack);
		}
	}
}
