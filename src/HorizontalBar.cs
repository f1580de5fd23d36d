/*
 * Full-width bar made of two Image2D strips, whose slide tween is set up in Awake from the camera
 * width.
 */
using UnityEngine;


public class HorizontalBar : MonoBehaviour {

	public Image2D frontBar;
	public Image2D backBar;
	
	
	private TweenPositionUI _position;
	
	
	private void Awake() {
		_position = GetComponent<TweenPositionUI>();
		
		initAnim();
	}
	
	
	public Color backgroundColor {
		get { return frontBar.color; }
		set { frontBar.color = value; }
	}
	
	public Color bordersColor {
		get { return backBar.color; }
		set { backBar.color = value; }
	}
	
	private void initAnim() {
		frontBar.width = CameraUI.width;
		backBar.width = CameraUI.width;
		// Both bars are sized to the full camera width, and the tween starts from half that width
		// on x.
		_position.from.x = CameraUI.width / 2;
	}
}
