using UnityEngine;

/// <summary>
/// Tween Position class extends TweenUI
/// This class tween the position of the controlled transform between
/// two different vectors on a time basis
/// </summary>
public class TweenPositionUI : TweenUI
{
    private RectTransform _rectT;

    [Header("Positions")]
    public Vector2 from = new Vector2();
    public Vector2 to = new Vector2();

    public AnimationCurve curve = AnimationCurve.Linear (0, 0, 1, 1);

    public override void Awake ()
    {
        _rectT = GetComponent<RectTransform>();

        base.Awake ();
    }

    /// <summary>
    /// Sets the controlled object Position to a specific place, according to the animation curve.
    /// </summary>
    protected override void applyFactor ()
    {
        float f = curve.Evaluate (_f);

        float x = MathS.LerpUnclamped (from.x, to.x, f);
        float y = MathS.LerpUnclamped (from.y, to.y, f);

        // A RectTransform takes from and to as anchored positions. Otherwise they are local
        // positions and z is kept.
        if (_rectT == null)
            transform.localPosition = new Vector3 (x, y, transform.localPosition.z);
        else
            _rectT.anchoredPosition = new Vector2(x, y);
    }
}
