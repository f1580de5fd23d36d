using UnityEngine;

/// <summary>
/// Tween Rotation class extends TweenUI
/// This class tweens the rotation of the controlled transform between
/// two different vectors on a time basis
/// </summary>
public class TweenRotationUI : TweenUI
{
    private Vector3 _value;

    [Header("Rotation")]
    public Vector3 from = Vector3.zero;
    public Vector3 to = Vector3.one;
    public AnimationCurve curve = AnimationCurve.Linear (0, 0, 1, 1);

    public override void Awake ()
    {
        base.Awake ();
    }

    #region GETTERS AND SETTERS

    public Vector3 value
    {
        get { return _value; }
        set { _value = value; }
    }

    #endregion

    protected override void applyFactor ()
    {
        // Each Euler component is lerped on its own, so 350 to 10 turns 340 degrees backwards
        // rather than 20 forwards.
        transform.localEulerAngles = MathS.Vector3LerpUnclamped (from, to, curve.Evaluate (_f));
    }
}
