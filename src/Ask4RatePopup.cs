/*
 * A rating-request popup built on PopupPanel. Showing it fills the label with the translated
 * prompt, clears the check mark and slides the panel in after a short delay. Hiding slides it back
 * at once, and when the hide finishes GoodJobUI is reactivated.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class Ask4RatePopup : PopupPanel {
	
	[Header("Reset Popup")]
	
	public TweenPositionUI position;

	public Text label;
	
	public GameObject check;
	
	
	protected override void Awake () {
		base.Awake ();
		// Puts the slide tween at its start pose, so the first show plays from there.
		position.setToStart();
	}
	
	public bool selected {
		get { return check.activeSelf; }
		set { check.SetActive(value); }
	}
	
	
	public override void show () {
		base.show ();
		// The translated app name replaces the "%1s" marker in the prompt text.
		label.text = TextManager.translate["res_ask4rate"].Replace("%1s", TextManager.translate["app_name"]);
		position.delay = 0.2f;
		position.playForward();

		selected = false;
	}
	
	public override void hide (bool force = false) {
		base.hide (force);
		position.delay = 0;
		position.playBackward();
	}
	
	protected override void onHideFinish () {
		base.onHideFinish();
		GoodJobUI.Instance.activate();
	}
}
