/*
 * Sizes the more-games button to its label and keeps it hidden until the home intro shows it. When
 * GameManager.isAmazon() is true, the object is disabled and every method returns early.
 */
using UnityEngine;

public class MoreGamesButton : AnimatedButton2D
{
	public TweenPositionUI tweenPosition;

	protected Image2D _image2d;

	protected override void Awake()
	{
		base.Awake();
		_image2d = GetComponent<Image2D>();
		init();
	}

	private void init()
	{
		if( GameManager.isAmazon() ) {
			gameObject.SetActive(false);
			return;
		}

        // The width is the label plus the sprite's left and right borders (border.x and border.z).
        _image2d.width = label.width + (_image.sprite.border.x + _image.sprite.border.z);

        // With the pinup shown, the end x moves from -145 at 4:3 to -106 at 16:9.
        if (HomeUI.Instance.showPinup == true)
        {
            float r = Mathf.Clamp01((CameraUI.ratio - 4f / 3f) / (16f / 9f - 4f / 3f));
            tweenPosition.to.x = Mathf.Lerp(-145f, -106f, r);
        }
        gameObject.SetActive(false);
    }

	public void show()
	{
		if( GameManager.isAmazon() ) {
			return;
		}

        gameObject.SetActive(true);
		_tweenController.playForward();
	}

	public void setToStartState()
	{
		if( GameManager.isAmazon() ) {
			return;
		}

		_tweenController.setToStart();
	}

	public void setToFinalState()
	{
		if( GameManager.isAmazon() ) {
			return;
		}

		gameObject.SetActive(true);
		_tweenController.setToEnd();
	}
}
