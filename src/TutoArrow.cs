using UnityEngine;

/// <summary>
/// Tutorial pointer; it fades in and out through tweenAlpha, on this object.
/// </summary>
public class TutoArrow : MonoBehaviour {

	public TweenAlphaUI tweenAlpha;


	/// <summary>
	/// Starts hidden; show() turns it on.
	/// </summary>
	private void Awake() {
		gameObject.SetActive(false);
	}


	public bool visible {
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive(value); }
	}

	/// <summary>
	/// World position.
	/// </summary>
	public Vector3 position {
		set { transform.position = value; }
	}


	public void show() {
		// A hide still fading would otherwise end this show.
		tweenAlpha.onFinish -= onHideFinish;
		visible = true;

		tweenAlpha.setToStart();
		tweenAlpha.playForward();
	}

	/// <summary>
	/// The arrow stays visible until the fade ends; handlers added to tweenAlpha.onFinish after
	/// this call run once it is hidden.
	/// </summary>
	public void hide() {
		tweenAlpha.onFinish += onHideFinish;
		tweenAlpha.playBackward();
	}


	private void onHideFinish() {
		tweenAlpha.onFinish -= onHideFinish;

		visible = false;
	}
}
