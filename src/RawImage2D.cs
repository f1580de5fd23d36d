using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RawImage))]
public class RawImage2D : RectTransform2D
{
    /// <summary>
    /// The texture and color properties both go through this field, which is set once in Awake.
    /// </summary>
    protected RawImage _image;

	protected override void Awake()
	{
        base.Awake();

        _image = GetComponent<RawImage>();
	}

	public Texture texture
	{
        get { return _image.texture; }
        set { _image.texture = value; }
	}

	public Color color
	{
        get { return _image.color; }
        set { _image.color = value; }
	}
}
