using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The day's clock on the HUD. It counts down only while started and GameUI is not paused, and
/// raises onTimerEnds once when it reaches zero.
/// </summary>
public class GameTimer : MonoBehaviour
{
	public delegate void onTimerEndsDelegate();

	public Text label;
	public onTimerEndsDelegate onTimerEnds;

	private bool _running = false;
	private float _time = 0;

	private static GameTimer _instance = null;
	public static GameTimer Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<GameTimer>();
			}
			return _instance;
		}
	}

	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
		}
	}

	void Update()
	{
		if (!_running || GameUI.paused) return;

		int seconds = Mathf.FloorToInt(_time);
		_time -= Time.deltaTime;
		if (_time <= 0)
		{
			_time = 0;
			_running = false;
		}
		refresh();

		// timerSounds tick in order over the last seconds, one each time the shown second changes.
		int left = Mathf.FloorToInt(_time);
		RefAudioClip[] ticks = SoundManager.Instance.timerSounds;
		if (left < seconds && left > 0 && left <= ticks.Length)
			SoundManager.Instance.PlaySound(ticks[ticks.Length - left]);

		if (!_running && onTimerEnds != null)
			onTimerEnds();
	}

	/// <summary>
	/// Shows the time without running it.
	/// </summary>
	public void setTimer(float time)
	{
		_running = false;
		_time = time;
		refresh();
	}

	public void start(float time)
	{
		setTimer(time);
		_running = true;
	}

	public void stop()
	{
		_running = false;
	}

	public void resume()
	{
		if (_time > 0) _running = true;
	}

	public void addTime(float time)
	{
		_time += time;
		refresh();
	}

	public bool isTimeLeft()
	{
		return _time > 0;
	}

	private void refresh()
	{
		int seconds = Mathf.FloorToInt(_time);
		label.text = (seconds / 60) + ":" + (seconds % 60).ToString("00");
	}
}
