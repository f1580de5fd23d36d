/*
 * Scales and places the home logo's final tween according to the screen's aspect ratio.
 */
using UnityEngine;

public class HomeLogo : RawImage2D
{
	public TweenScaleUI finalScale;
	public TweenPositionUI finalPosition;
    
	protected override void Awake()
	{
		base.Awake();
		initAnim();
	}

	private void initAnim()
	{
		// r is 0 at 4:3 or narrower and 1 at 16:9 or wider, so the final scale runs from 0.4 to
		// 0.5.
		float r = Mathf.Clamp01((CameraUI.ratio - 4f/3f) / (16f/9f - 4f/3f));

		finalScale.xTo = Mathf.Lerp(0.4f, 0.5f,  r);

		Vector2 endSize = size * finalScale.xTo;
		finalPosition.to = (endSize - CameraUI.size) /2;
		finalPosition.to.x += 16;
		finalPosition.to.y = -(finalPosition.to.y + 16);
	}
}
