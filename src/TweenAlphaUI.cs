/*
 * Fades the alpha of any CanvasGroup, SpriteRenderer and Image on the same object between from and
 * to, at the point that curve gives for _f. Every target that is present gets written and any
 * missing ones are skipped.
 */
using UnityEngine;
using UnityEngine.UI;

public class TweenAlphaUI : TweenUI
{
    private CanvasGroup _canvasGroup;
    private SpriteRenderer _sprite;
    private Image _image;

    public float from;
    public float to = 1;
    public AnimationCurve curve = AnimationCurve.Linear(0, 0, 1, 1);

    public override void Awake()
    {
        _canvasGroup = GetComponent<CanvasGroup>();
        _sprite = GetComponent<SpriteRenderer>();
        _image = GetComponent<Image>();

        base.Awake();
    }

    protected override void applyFactor()
    {
        float alpha = MathS.LerpUnclamped(from, to, curve.Evaluate(_f));

        if (_canvasGroup != null) _canvasGroup.alpha = alpha;

        if(_sprite != null)
        {
            // Color is a struct, so it is copied, its alpha is changed and the copy is written
            // back, which keeps the RGB values.
            Color c = _sprite.color;
            c.a = alpha;
            _sprite.color = c;
        }

        if (_image != null)
        {
            Color c = _image.color;
            c.a = alpha;
            _image.color = c;
        }
    }
}    
