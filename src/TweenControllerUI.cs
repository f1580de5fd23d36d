/*
 * Drives a set of tweens as one unit and reports when they finish. With automaticController on,
 * Awake gathers every TweenUI on this GameObject and counts their onFinish calls. With it off,
 * each entry of animations is a named group: its tweens are tagged with the group index and
 * counted separately. The index and name forms do nothing in automatic mode, and playForward() and
 * playBackward() do nothing in group mode. Awake must run before any call, because it builds the
 * tween list and the group counters.
 */
using UnityEngine;

/// <summary>
/// Sends the start and stop message to the attached tween objects.
/// Can be used to call them at the same time, delayed or different points in time.
/// Sends a signal when all tween objects have reached their end.
/// </summary>
[DisallowMultipleComponent]
public class TweenControllerUI : MonoBehaviour
{
    /// <summary>
    /// Callback signatures: no argument when the whole set finishes, and the group index or the
    /// group name when a single group finishes.
    /// </summary>
    public delegate void onFinishDelegate();
    public delegate void onAnimIdFinishDelegate(int id);
    public delegate void onAnimNameFinishDelegate(string name);

    /// <summary>
    /// Read only when automaticController is false. A group's position in this array is its id in
    /// callbacks.
    /// </summary>
    public TweenGroup[] animations;
    public bool automaticController = true;

    /// <summary>
    /// onFinish is called when the last Tween object has finished.
    /// </summary>
    public onFinishDelegate onFinish;

    public onAnimIdFinishDelegate onAnimationIdFinish;
    public onAnimNameFinishDelegate onAnimationNameFinish;
    
    /// <summary>
    /// Number of onFinish calls in the current automatic run. It is reset on play, on stop and when
    /// it reaches the tween count.
    /// </summary>
    private int _finished;
    /// <summary>
    /// Finish counters for each group, indexed like animations. They are allocated only in group
    /// mode.
    /// </summary>
    private int[] _animsFinished;
    /// <summary>
    /// Filled only in automatic mode, and every use of it is reached only when automaticController
    /// is true.
    /// </summary>
    private TweenUI[] _tweens;

    private void Awake()
    {
        _finished = 0;

        if (automaticController)
        {
            _tweens = GetComponents<TweenUI>();

            foreach (TweenUI tween in _tweens)
                tween.onFinish += onTweensFinish;
        }
        else
        {
            // Tagging each tween with its group index lets one handler know which counter to bump.
            // A tween listed in several groups keeps the last index and is subscribed once for
            // each listing.
            for (int i = 0; i < animations.Length; i++)
            {
                foreach (TweenUI tween in animations[i].tweens)
                {
                    tween.id = i;
                    tween.onFinishId += onAnimationFinish;
                }
            }

            _animsFinished = new int[animations.Length];
        }
    }

    #region VISIBILITY

    /// <summary>
    /// Toggles the whole GameObject rather than any tween state.
    /// </summary>
    public bool visible
    {
        get { return gameObject.activeSelf; }
        set { gameObject.SetActive(value); }
    }

    #endregion

    #region PLAY

    /// <summary>
    /// Executes forward Tween animation
    /// </summary>
    public void playForward()
    {
        if (!automaticController) return;

        // Clears any partial count left by an interrupted run, so onFinish waits for all tweens
        // again.
        _finished = 0;

        foreach (TweenUI tween in _tweens)
            tween.playForward();
    }

    /// <summary>
    /// Executes forward Tween animation
    /// </summary>
    /// <param name="animationName"></param>
    public void playForward(string animationName)
    {
        if (automaticController) return;

        // An unknown name gives -1, which the index overload rejects.
        playForward(getAnimationId(animationName));
    }

    /// <summary>
    /// Executes forward Tween animation
    /// </summary>
    /// <param name="animationId"></param>
    public void playForward(int animationId)
    {
        // Checks the mode and the range before touching _animsFinished, which is null in automatic
        // mode.
        if (automaticController || animationId < 0 || animationId >= animations.Length) return;

        _animsFinished[animationId] = 0;

        foreach (TweenUI tween in animations[animationId].tweens)
            tween.playForward();
    }

    /// <summary>
    /// Executes backward Tween animation
    /// </summary>
	public void playBackward()
    {
        if (!automaticController) return;

        _finished = 0;

        foreach (TweenUI tween in _tweens)
            tween.playBackward();
    }

    /// <summary>
    /// Unlike playForward(string), this has no mode check of its own; playBackward(int) does that
    /// check.
    /// </summary>
    public void playBackward(string animationName)
    {
        playBackward(getAnimationId(animationName));
    }

    public void playBackward(int animationId)
    {
        if (automaticController || animationId < 0 || animationId >= animations.Length) return;

        _animsFinished[animationId] = 0;

        foreach (TweenUI tween in animations[animationId].tweens)
            tween.playBackward();
    }

    #endregion

    #region STOP

    /// <summary>
    /// Stops the Tween animation
    /// </summary>
    public void stop()
    {
        if (automaticController)
        {
            _finished = 0;

            foreach (TweenUI tween in _tweens)
                tween.stop();
        }
        else
        {
            // Stopping each group through stop(int) also clears every group counter.
            for (int i = 0; i < animations.Length; i++)
                stop(i);
        }
    }

    /// <summary>
    /// Stops the Tween animation
    /// </summary>
    public void stop(string animationName)
    {
        stop(getAnimationId(animationName));
    }

    /// <summary>
    /// Stops the Tween animation
    /// </summary>
    public void stop(int animationId)
    {
        if (automaticController || animationId < 0 || animationId >= animations.Length) return;

        _animsFinished[animationId] = 0;

        foreach (TweenUI tween in animations[animationId].tweens)
            tween.stop();
    }

    #endregion

    #region PAUSE AND RESUME

    /// <summary>
    /// Pausing and resuming leave the finish counters untouched, so tweens that finished before the
    /// pause still count toward completion.
    /// </summary>
    public void pause()
    {
        if (automaticController)
        {
            foreach (TweenUI tween in _tweens)
                tween.pause();
        }
        else
        {
            for (int i = 0; i < animations.Length; i++)
                pause(i);
        }
    }

    public void pause(string animationName)
    {
        pause(getAnimationId(animationName));
    }

    public void pause(int animationId)
    {
        if (automaticController || animationId < 0 || animationId >= animations.Length) return;

        foreach (TweenUI tween in animations[animationId].tweens)
            tween.pause();
    }

    public void resume()
    {
        if (automaticController)
        {
            foreach (TweenUI tween in _tweens)
                tween.resume();
        }
        else
        {
            for (int i = 0; i < animations.Length; i++)
                resume(i);
        }
    }

    public void resume(string animationName)
    {
        resume(getAnimationId(animationName));
    }

    public void resume(int animationId)
    {
        if (automaticController || animationId < 0 || animationId >= animations.Length) return;

        foreach (TweenUI tween in animations[animationId].tweens)
            tween.resume();
    }

    #endregion

    #region SET TO

    /// <summary>
    /// Sets the Tween to its start point
    /// </summary>
    public void setToStart()
    {
        if (automaticController)
        {
            foreach (TweenUI tween in _tweens)
                tween.setToStart();
        }
        else
        {
            for (int i = 0; i < animations.Length; i++)
                setToStart(i);
        }
    }

    /// <summary>
    /// Sets the Tween to its start point
    /// </summary>
    public void setToStart(string animationName)
    {
        setToStart(getAnimationId(animationName));
    }

    /// <summary>
    /// Sets the Tween to its start point
    /// </summary>
    public void setToStart(int animationId)
    {
        if (automaticController || animationId < 0 || animationId >= animations.Length) return;

        foreach (TweenUI tween in animations[animationId].tweens)
            tween.setToStart();
    }

    /// <summary>
    /// Sets the Tween to its end point
    /// </summary>
    public void setToEnd()
    {
        if (automaticController)
        {
            foreach (TweenUI tween in _tweens)
                tween.setToEnd();
        }
        else
        {
            for (int i = 0; i < animations.Length; i++)
                setToEnd(i);
        }
    }

    /// <summary>
    /// Sets the Tween to its end point
    /// </summary>
    public void setToEnd(string animationName)
    {
        setToEnd(getAnimationId(animationName));
    }

    /// <summary>
    /// Sets the Tween to its end point
    /// </summary>
    public void setToEnd(int animationId)
    {
        if (automaticController || animationId < 0 || animationId >= animations.Length) return;

        foreach (TweenUI tween in animations[animationId].tweens)
            tween.setToEnd();
    }

    #endregion

    #region RUNNING

    /// <summary>
    /// Returns true as soon as any tween in scope reports running. With no tweens or groups it
    /// returns false.
    /// </summary>
    public bool isRunning()
    {
        if (automaticController)
        {
            foreach (TweenUI tween in _tweens)
            {
                if (tween.isRunning())
                    return true;
            }
        }
        else
        {
            for (int i = 0; i < animations.Length; i++)
            {
                if (isRunning(i))
                    return true;
            }
        }

        return false;
    }

    public bool isRunning(string animationName)
    {
        return isRunning(getAnimationId(animationName));
    }

    public bool isRunning(int animationId)
    {
        // Also returns false in automatic mode, where groups are not used.
        if (automaticController || animationId < 0 || animationId >= animations.Length) return false;

        foreach (TweenUI tween in animations[animationId].tweens)
        {
            if (tween.isRunning())
                return true;
        }

        return false;
    }

    #endregion

    /// <summary>
    /// Counts calls, not distinct tweens. Example: with three tweens, the third call resets the
    /// count to zero and then invokes onFinish, so a handler that replays the tweens starts from a
    /// clean count.
    /// </summary>
    private void onTweensFinish()
    {
        _finished++;

        if (_finished == _tweens.Length)
        {
            _finished = 0;

            if (onFinish != null)
                onFinish();
        }
    }

    private void onAnimationFinish(int id)
    {
        // Same scheme for each group: once its counter equals its tween count, the group fires its
        // callbacks, first by index and then by name.
        _animsFinished[id]++;

        if (_animsFinished[id] == animations[id].tweens.Length)
        {
            _animsFinished[id] = 0;

            if (onAnimationIdFinish != null)
                onAnimationIdFinish(id);

            if (onAnimationNameFinish != null)
                onAnimationNameFinish(animations[id].name);
        }
    }

    /// <summary>
    /// A linear, case-sensitive search in which the first group with a matching name wins. A result
    /// of -1 means no match, and every index overload treats it as out of range.
    /// </summary>
    private int getAnimationId(string name)
    {
        for (int i = 0; i < animations.Length; i++)
        {
            if (string.Equals(animations[i].name, name))
                return i;
        }

        return -1;
    }
}
