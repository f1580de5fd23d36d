using UnityEngine;

/// <summary>
/// Tween Scale class extends TweenUI
/// This class tween the scale of the controlled transform
/// between two different vectors on a time basis
/// </summary>
public class TweenScaleUI : TweenUI
{
    [HideInInspector]
    public bool globalScaling;

    [Header("Scale X")]
    public float xFrom = 1;
    public float xTo = 1;

    public AnimationCurve scaleX = AnimationCurve.Linear (0, 0, 1, 1);

    [Header("Scale Y")]
    public float yFrom = 1;
    public float yTo = 1;

    public AnimationCurve scaleY = AnimationCurve.Linear (0, 0, 1, 1);

    public override void Awake ()
    {
        base.Awake ();
    }

    /// <summary>
    /// Sets the controlled object Scale to a specific scale, according to the animation curve.
    /// </summary>
    protected override void applyFactor ()
    {
        // multiply scales each axis's change, e.g. xFrom 1, xTo 2, multiply 1 and a curve value of
        // 0.5 give scale 1.5.
        float xF = (xTo - xFrom) * multiply;
        float yF = (yTo - yFrom) * multiply;

        Vector3 s = transform.localScale;

        if (globalScaling)
        {
            // Global scaling drives both axes from the X settings and ignores the Y fields. z is
            // never changed.
            s.x = s.y = xFrom + scaleX.Evaluate(_f) * xF;
        }
        else
        {
            s.x = xFrom + scaleX.Evaluate (_f) * xF;
            s.y = yFrom + scaleY.Evaluate (_f) * yF;
        }
        
        transform.localScale = s;
    }
}
