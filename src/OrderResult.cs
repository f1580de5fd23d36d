/*
 * Shows the validate or unvalidate sprite with animation 0 and hides it with animation 1. Order
 * chains on the per-id finish event, while hide uses onFinish to deactivate the object.
 */
using UnityEngine;

public class OrderResult : MonoBehaviour
{
	[Header("Components")]
	public TweenControllerUI anim;
	public SpriteRenderer sprite;
	[Header("Sprites")]
	public Sprite validate;
	public Sprite unvalidate;

	public bool visible 
	{
		set { gameObject.SetActive(value); }
		get { return gameObject.activeSelf; }
	}

	public void showValidate() 
	{
		sprite.sprite = validate;
		show(); 
	}
	public void showUnvalidate() 
	{
		sprite.sprite = unvalidate;
		show(); 
	}

	public void show()
	{
		visible = true;
		anim.setToStart(0);
		anim.playForward(0);
	}

	/// <summary>
	/// The handler removes itself when it fires, so each hide deactivates the object once.
	/// </summary>
	public void hide()
	{
		anim.onFinish += new TweenControllerUI.onFinishDelegate(onHideFinish);
		anim.setToStart(1);
		anim.playForward(1);
	}

	private void onHideFinish()
	{
		anim.onFinish -= new TweenControllerUI.onFinishDelegate(onHideFinish);
		visible = false;
	}
}
