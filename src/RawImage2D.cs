using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RawImage))]
public class RawImage2D : RectTransform2D
{
    /// <summary>
    /// The sprite and color properties both go through this field, which is set once in Awake.
    /// </summary>
    protected Image _image;

	protected override void Awake()
	{
        base.Awake();

        _image = GetComponent<Image>();
	}

	public Sprite sprite
	{
        get { return _image.sprite; }
        set { _image.sprite = value; }
	}

	public Color color
	{
        get { return _image.color; }
        set { _image.color = value; }
	}
}
