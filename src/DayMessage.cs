using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Message over the fader when a day starts (the day and its goal) and when it ends (goal reached
/// or not). GameUI chains on tweenIn and tweenOut; the message hides itself once tweenOut ends.
/// </summary>
public class DayMessage : MonoBehaviour {

	public Text title;
	public Text goal;

	public TweenUI tweenIn;
	public TweenUI tweenOut;

	// Indexed by GameManager.GameType.
	private static readonly string[] goalRes = { "res_goalmoney", "res_goalcustomers", "res_goalsatisfaction" };


	/// <summary>
	/// Starts hidden; show() turns it on.
	/// </summary>
	private void Awake() {
		gameObject.SetActive(false);
	}


	/// <summary>
	/// Rewinds both tweens, since GameUI never does, and plays tweenIn.
	/// </summary>
	public void show(bool b = true) {
		gameObject.SetActive(true);

		if(GameUI.trainingMode) {
			title.text = TextManager.translate["res_training"];
		}
		else {
			title.text = TextManager.translate["res_gameday"].Replace("%1d", GameManager.currentDay.ToString());
		}

		if(b) {
			goal.text = TextManager.translate[goalRes[(int)GameManager.Instance.gameType]].Replace("%1d", GameManager.goal.ToString());
		}
		else {
			goal.text = TextManager.translate[GoalCounter.Instance.isGoalLeft() ? "res_goalfailed" : "res_goalreached"];
		}

		// Removed in onHideFinish, so it is added once per show.
		tweenOut.onFinish += onHideFinish;

		tweenOut.setToStart();
		tweenIn.setToStart();
		tweenIn.playForward();
	}


	private void onHideFinish() {
		tweenOut.onFinish -= onHideFinish;

		gameObject.SetActive(false);
	}
}
