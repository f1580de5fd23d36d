/*
 * Animates a row of rating stars. setStars resets all of them and plays the first value stars with
 * staggered sounds, and shortCut jumps those stars to their end pose and stops their sounds.
 */
using UnityEngine;

public class GoodJobStars : MonoBehaviour {
	
	public TweenScaleUI[] stars;

	public float soundDelay;

	private int _stars;
	
	public void hideStars() {
		for(int i = 0; i < stars.Length; i++) {
			stars[i].setToStart();
		}
	}
	
	public void setStars(int value) {
		_stars = value;
		
		for(int i = 0; i < stars.Length; i++) {
			stars[i].setToStart();
			
			if(value > i) {
				stars[i].playForward();


				// Sounds are staggered by index; with value 3 and soundDelay 0.2, they start at 0,
				// 0.2 and 0.4 seconds.
				SoundManager.Instance.PlaySound(SoundManager.Instance.starSounds[i],  delay: i*soundDelay);
			}
		}
	}
	
	public void shortCut() {
		for(int i = 0; i < stars.Length; i++) {
			if(_stars > i) {
				stars[i].setToEnd();

				SoundManager.Instance.StopSound(SoundManager.Instance.starSounds[i]);
			}
		}
	}
}
