/*
 * Counts an order's remaining time down from `totalTime` and draws it as a bar that shrinks toward
 * its fixed bottom edge, colored by a gradient. `show` plays a tween and, outside training mode,
 * starts the countdown when the tween finishes. When time runs out, `onTimerOut` is invoked.
 */
using UnityEngine;

public class OrderTimer : MonoBehaviour
{
	public delegate void onTimerOutDelegate();

	public Gradient gradient;
	public TweenColorUI anim;
	public onTimerOutDelegate onTimerOut;

	private SpriteUI _sprite;

	private bool _running = false;
	private float _time;
	private float _totalTime;
	private float _height;
	private float _bottom;

	void Awake()
	{
		_sprite = GetComponent<SpriteUI>();
		_height = _sprite.height;
		// Bottom edge, assuming the sprite is centered on its position; `updateBar` pins it there
		// while the height shrinks.
		_bottom = transform.localPosition.y - _height / 2.0f;
	}

	void Update()
	{
		if (!_running || GameUI.paused) return;

		_time -= Time.deltaTime;

		float factor = _time / _totalTime;

		if (_time <= 0.0f)
		{
			_time = 0.0f;
			factor = 0.0f;

			// `_running` stays true, so this fires again each frame until something calls `stop`.
			onTimerOut();
		}

		updateBar(factor);
	}

	public float time
	{
		get { return _time; }
	}

	public float totalTime
	{
		get { return _totalTime; }
		set { _totalTime = value; }
	}

	public float factor
	{
		get { return _time / _totalTime; }
	}

	public float elapsedTime
	{
		get { return _totalTime - _time; }
	}

	public void show()
	{
		updateBar(1.0f);
		// `start` unsubscribes itself, so it runs once per `show`.
		if (!GameUI.trainingMode) anim.onFinish += start;
		anim.setToStart();
		anim.playForward();
	}

	public void hide()
	{
		stop();
		anim.playBackward();
	}

	public void start()
	{
		anim.onFinish -= start;
		_time = totalTime;
		_running = true;
	}

	public void stop()
	{
		_running = false;
	}

	public void resume()
	{
		// A timer that has already run out stays stopped.
		if (_time > 0.0f)
		{
			_running = true;
		}
	}

	public bool isRunning()
	{
		return _running;
	}

	public void updateGradient()
	{
		// Gradient position is the elapsed fraction (`updateBar` evaluates 1 - scale). With best
		// 0.8, middle 0.4 and high 0.6, `mini` is 0.5, so green sits at 0.2 and yellow at 0.5.
		float mini = GameManager.Instance.satisfactionMiddle + (GameManager.Instance.satisfactionHigh - GameManager.Instance.satisfactionMiddle) / 2.0f;

		GradientColorKey[] colorKey = new GradientColorKey [3];
		colorKey[0].color = new Color(0.0f, 1.0f, 0.0f);
		colorKey[0].time = 1.0f - GameManager.Instance.satisfactionBest;
		colorKey[1].color = new Color(1.0f, 1.0f, 0.0f);
		colorKey[1].time = 1.0f - mini;
		colorKey[2].color = new Color(1.0f, 0.0f, 0.0f);
		colorKey[2].time = 1.0f - GameManager.Instance.satisfactionLow;

		GradientAlphaKey[] alphaKey = new GradientAlphaKey [3];
		alphaKey[0].alpha = 1.0f;
		alphaKey[0].time = 1.0f - GameManager.Instance.satisfactionBest;
		alphaKey[1].alpha = 1.0f;
		alphaKey[1].time = 1.0f - mini;
		alphaKey[2].alpha = 1.0f;
		alphaKey[2].time = 1.0f - GameManager.Instance.satisfactionLow;


		gradient.SetKeys(colorKey, alphaKey);
	}

	private void updateBar(float scale)
	{
		_sprite.height = _height * scale;
		_sprite.bottom = _bottom;
		_sprite.color = gradient.Evaluate(1.0f - scale);
	}
}
