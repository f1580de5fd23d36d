/*
 * Sets the whole colour, alpha included, of any SpriteRenderer and Image on the same object to
 * colorGradient sampled at colorCurve of _f. Absent components are skipped.
 */
using UnityEngine;
using UnityEngine.UI;

public class TweenColorUI : TweenUI
{
    private SpriteRenderer _sprite;
    private Image _image;
    public Gradient colorGradient;
    public AnimationCurve colorCurve = AnimationCurve.Linear(0, 0, 1, 1);
    
    public override void Awake()
    {
        _sprite = GetComponent<SpriteRenderer>();
        _image = GetComponent<Image>();

        base.Awake();
    }

    protected override void applyFactor()
    {
        Color color = colorGradient.Evaluate(colorCurve.Evaluate(_f));

        if (_sprite != null) _sprite.color = color;
        if (_image != null) _image.color = color;
    }
}
