/*
 * Maps the timer factor to a satisfaction from 0 to 1 in four linear quarter bands between the
 * GameManager thresholds Low, Middle, High and Best. It then picks a sprite for each quarter lost.
 */
using UnityEngine;

public class OrderSmiley : MonoBehaviour
{
	public SpriteRenderer sprite;
	public TweenColorUI anim;
	public Sprite[] smileys;

	public float satisfaction
	{
		get;
		private set;
	}

	public int smiley
	{
		get { return _smileyId; }
	}
	private int _smileyId;

	public void init()
	{
		satisfaction = 1.0f;
		updateSmiley();
	}

	public void show() { anim.setToStart(); anim.playForward(); }
	public void hide() { anim.playBackward(); }

	/// <summary>
	/// Bands assume Low &lt; Middle &lt; High &lt; Best. With High 0.6 and Best 0.8, a factor of
	/// 0.7 gives ratio 0.5 and satisfaction 0.75 + 0.125 = 0.875.
	/// </summary>
	public void updateSatisfaction(float factor)
	{
		factor = Mathf.Clamp01(factor);

		if(factor >= GameManager.Instance.satisfactionBest)
		{
			satisfaction = 1.0f;
		}
		else
		{
			float ratio;
			if(factor >= GameManager.Instance.satisfactionHigh)
			{
				ratio = (factor - GameManager.Instance.satisfactionHigh) / (GameManager.Instance.satisfactionBest - GameManager.Instance.satisfactionHigh);
				satisfaction = 0.75f + ratio * 0.25f;
			}
			else if(factor >= GameManager.Instance.satisfactionMiddle)
			{
				ratio = (factor - GameManager.Instance.satisfactionMiddle) / (GameManager.Instance.satisfactionHigh - GameManager.Instance.satisfactionMiddle);
				satisfaction = 0.5f + ratio * 0.25f;
			}
			else if(factor >= GameManager.Instance.satisfactionLow)
			{
				ratio = (factor - GameManager.Instance.satisfactionLow) / (GameManager.Instance.satisfactionMiddle - GameManager.Instance.satisfactionLow);
				satisfaction = 0.25f + ratio * 0.25f;
			}
			else
			{
				ratio = factor / GameManager.Instance.satisfactionLow;
				satisfaction = ratio * 0.25f;
			}
		}

		updateSmiley();
	}

	public void updateSmiley()
	{
		int id = 0;
		if(satisfaction < 1)
		{
			// Example: satisfaction 0.875 gives floor(0.5) + 1 = 1, and 0.5 gives 3. Satisfaction
			// 0 reaches index 5, so smileys needs six sprites.
			id = Mathf.FloorToInt((1.0f - satisfaction) / 0.25f) + 1;
		}

		// _smileyId starts at 0, so id 0 never reassigns the sprite on a first call.
		if (id != _smileyId) 
		{
			_smileyId = id;
			sprite.sprite = smileys [id];
		}
	}
}
