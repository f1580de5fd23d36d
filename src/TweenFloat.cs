using UnityEngine;

/// <summary>
/// Tween Float class extends TweenUI
/// This class tweens a float value between two numbers on a time basis
/// </summary>
public class TweenFloat : TweenUI
{
    [Header("Float")]
    public float from;
    public float to = 1;
    public AnimationCurve curve = AnimationCurve.Linear (0, 0, 1, 1);

    private float _value;

    public override void Awake()
    {
        base.Awake ();
    }

    #region GETTERS AND SETTERS

    public float value
    {
        get { return _value; }
        // applyFactor overwrites this value on its next call.
        set { _value = value; }
    }

    #endregion

	/// <summary>
    /// Sets the tweened value according to the animation curve.
    /// </summary>
    protected override void applyFactor ()
    {
        // multiply scales the distance travelled, e.g. from 0, to 10, multiply 2 and a curve value
        // of 0.5 give 10.
        float f = (to - from) * multiply;

        _value = from + curve.Evaluate (_f) * f;
    }
}
