/*
 * Hides the pinup unless HomeUI.showPinup is set; otherwise it fits the pinup's scale and end
 * position to the aspect ratio.
 */
using UnityEngine;

public class HomePinup : RawImage2D
{    
	public TweenPositionUI finalPosition;

	protected override void Awake()
	{
		base.Awake();
        if (HomeUI.Instance.showPinup == true)
        {
            initAnim();
        }
        else
        {
            visible = false;
        }
	}

	private void initAnim()
	{
		// At 4:3 the scale is 0.8 and the end x is -190; at 16:9 they are 1 and -235.
		float ratioPct = Mathf.Clamp01((CameraUI.ratio - 4f/3f) / (16f/9f - 4f/3f));

		float scale = Mathf.Lerp(0.8f, 1f, ratioPct);
		this.transform.localScale = new Vector3(scale, scale, scale);

		finalPosition.to.x = Mathf.Lerp(-190f, -235f, ratioPct);
	}
}
