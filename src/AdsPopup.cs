/*
 * Runs a popup that slides in on a position tween after a 0.2 s delay when shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdsPopup : PopupPanel {
	
	[Header("Reset Popup")]
	public TweenPositionUI position;
	public Text title;
	public Text label;

	// Use this for initialization
	protected override void Awake () {
		base.Awake();
		position.setToStart();
	}
	
	public override void show () {
		this.gameObject.SetActive(true);
		position.delay = 0.2f;
		position.playForward();
		base.show();
	}

	public override void hide(bool force = false) {
		if(!force) {
			position.delay = 0f;
			position.playBackward();
		} else {
			// A forced hide snaps the tween back to its start at once instead of animating it, so
			// the next show plays from there.
			position.setToStart();
		}

		base.hide(force);
	}
}
