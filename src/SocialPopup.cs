using UnityEngine;
using UnityEngine.UI;

public class SocialPopup : PopupPanel {

	[Header("Social Popup")]
	public Text connectLabel;

	public MenuButton2D achievements;

	public MenuButton2D leaderboard;


	private bool _signedIn = false;


	/// <summary>
	/// Connect reads sign in or sign out; Achievements and Leaderboard act only when signed in.
	/// </summary>
	public void refresh(bool signedIn) {
		_signedIn = signedIn;

		connectLabel.text = TextManager.translate[signedIn ? "res_signout" : "res_signin"];

		if(_activated) {
			activate();
		}
	}

	public override void setActivated(bool active) {
		base.setActivated(active);

		achievements.setActivated(active && _signedIn);
		leaderboard.setActivated(active && _signedIn);
	}

	/// <summary>
	/// Closing the popup hands input back to HomeUI.
	/// </summary>
	protected override void onHideFinish() {
		base.onHideFinish();
		HomeUI.Instance.activate();
	}
}
