/*
 * Base popup whose appearance is driven by a color tween. show enables the panel with its buttons
 * disabled, then activates them once the tween finishes playing forward. hide disables the buttons
 * and either plays the tween backward or, when forced, resets it at once, and then disables the
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupPanel : MonoBehaviour {

	[Header("Panel")]
	public bool hideAtStart = false;

	public Image background;
	
	public TweenColorUI tweenColor;
	
	public MenuButton2D[] buttons;
	
	
	protected bool _activated = false;
	
	
	protected virtual void Awake() {
		if(hideAtStart) {
			gameObject.SetActive(false);
		}
	}
	
	
	public bool visible {
		get { return gameObject.activeSelf; }
	}
	
	
	public bool activated {
		get { return _activated; }
	}
	
	
	public virtual void activate() {
		setActivated(true);
	}
	
	public virtual void deactivate() {
		setActivated(false);
	}
	
	public virtual void setActivated(bool active) {
		_activated = active;
		
		for(int i = 0; i < buttons.Length; i++) {
			// Each entry in buttons must be assigned, since none is null-checked.
			buttons[i].setActivated(active);
		}
	}
	
	
	public virtual void show() {
		gameObject.SetActive(true);
		
		deactivate();
		
		tweenColor.onFinish += onShowFinish;
		
		tweenColor.setToStart();
		tweenColor.playForward();
	}
	
	public virtual void hide(bool force = false) {
		deactivate();
		
		if(!force) {
			tweenColor.onFinish += onHideFinish;
			
			tweenColor.setToEnd();
			tweenColor.playBackward();
		}
		else {
			tweenColor.setToStart();
			// Called directly on a forced hide; removing the handler that was never added here has
			// no effect.
			onHideFinish();
		}
	}
	
	
	protected virtual void onShowFinish() {
		tweenColor.onFinish -= onShowFinish;
		
		activate();
	}
	
	protected virtual void onHideFinish() {
		tweenColor.onFinish -= onHideFinish;
		
		gameObject.SetActive(false);
	}
}
