/*
 * Sets the tween controller to its start or end; only the end call also activates the object.
 */
using UnityEngine;

public class PlayButton : AnimatedButton2D
{
	public void setToStartState()
	{
		_tweenController.setToStart();
	}

	public void setToFinalState()
	{
		gameObject.SetActive(true);
		_tweenController.setToEnd();
	}
}
