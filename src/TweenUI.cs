using UnityEngine;

/// <summary>
/// Base of the tweens: _f goes from 0 (start) to 1 (end) in duration seconds, after delay, and each
/// step calls applyFactor then onChange. A run raises onFinish and onFinishId(id) once when it
/// reaches its end, in either direction; setToStart, setToEnd and stop raise nothing.
/// </summary>
public abstract class TweenUI : MonoBehaviour
{
    public delegate void onFinishDelegate();
    public delegate void onFinishIdDelegate(int id);

    [Header("Tween")]
    public float duration = 1; // seconds
    public float delay;
    public float multiply = 1;
    public int id;

    public onFinishDelegate onFinish;
    public onFinishIdDelegate onFinishId;
    public onFinishDelegate onChange;

    protected float _f = 0; // 0 = start, 1 = end

    private float _to;
    private float _delay;
    private bool _running = false;
    private bool _paused = false;

    public virtual void Awake()
    {
    }

    protected abstract void applyFactor();

    private void Update()
    {
        if (!_running || _paused) return;

        // The delay runs on the same clock, and the tween only moves once it has run out.
        if (_delay > 0)
        {
            _delay -= Time.deltaTime;
            return;
        }

        float step = Time.deltaTime / duration;
        _f = Mathf.Clamp01(_to == 1 ? _f + step : _f - step);

        applyFactor();

        if (onChange != null) onChange();

        // Cleared before the callbacks, so a handler may start the tween again.
        if (_f == _to)
        {
            _running = false;

            if (onFinish != null) onFinish();
            if (onFinishId != null) onFinishId(id);
        }
    }

    public void playForward()
    {
        play(1);
    }

    public void playBackward()
    {
        play(0);
    }

    /// <summary>
    /// Plays from the current factor, but a tween already at the end it goes to restarts from the
    /// other end, so a replay is always a full run.
    /// </summary>
    private void play(float to)
    {
        if (_f == to)
        {
            _f = 1 - to;
            applyFactor();
        }

        _to = to;
        _delay = delay;
        _running = true;
        _paused = false;
    }

    /// <summary>
    /// Halts the run where it is.
    /// </summary>
    public void stop()
    {
        _running = false;
    }

    /// <summary>
    /// Freezes a run, delay included; resume has no effect on a tween that is not running.
    /// </summary>
    public void pause()
    {
        _paused = true;
    }

    public void resume()
    {
        _paused = false;
    }

    public void setToStart()
    {
        setTo(0);
    }

    public void setToEnd()
    {
        setTo(1);
    }

    /// <summary>
    /// Stops any run and applies the factor at once.
    /// </summary>
    private void setTo(float f)
    {
        _running = false;
        _f = f;
        applyFactor();
    }

    public bool isRunning()
    {
        return _running;
    }
}
