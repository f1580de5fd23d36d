/*
 * Wraps a uGUI Text with the RectTransform2D helpers, but measures edges from where the text
 * actually sits. Left and right follow the alignment. Width and height use the text's preferred
 * size when it overflows its rect.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class Text2D : RectTransform2D
{
	protected Text _text;

	protected override void Awake()
	{
        base.Awake();

        _text = GetComponent<Text>();
	}

	/// <summary>
	/// Only the getter is overridden, so assigning left still uses the base setter's rect-centred
	/// formula.
	/// </summary>
	public override float left
	{
		get
		{
            switch (_text.alignment)
            {
                case TextAnchor.MiddleRight:
                case TextAnchor.LowerRight:
                case TextAnchor.UpperRight:
                    {
                        // x is read as the text's anchor point: right-aligned text at x 200 with
                        // width 80 has its left edge at 120, while centred text would have it at
                        // 160.
                        return (x - width);
                    }

                case TextAnchor.MiddleLeft:
                case TextAnchor.LowerLeft:
                case TextAnchor.UpperLeft:
                    {
                        return (x);
                    }

                default:
                    {
                        return (x - (width / 2));
                    }
            }
		}
	}

	/// <summary>
	/// Mirrors left; the same right-aligned text at x 200 has its right edge at 200, and
	/// left-aligned text at 280.
	/// </summary>
	public override float right
	{
		get
		{
            switch (_text.alignment)
            {
                case TextAnchor.MiddleRight:
                case TextAnchor.LowerRight:
                case TextAnchor.UpperRight:
                    {
                        return (x);
                    }

                case TextAnchor.MiddleLeft:
                case TextAnchor.LowerLeft:
                case TextAnchor.UpperLeft:
                    {
                        return (x + width);
                    }

                default:
                    {
                        return (x + (width / 2));
                    }
            }
		}
	}

	/// <summary>
	/// With horizontal Overflow the text is not bound by the rect, so its preferred width is its
	/// real extent; Wrap keeps it inside the rect width.
	/// </summary>
	public override float width
	{
		get
		{
            switch (_text.horizontalOverflow)
            {
                case HorizontalWrapMode.Overflow:
                    return _text.preferredWidth;

                case HorizontalWrapMode.Wrap:
                default:
                    {
                        return base.width;
                    }
            }
		}
	}

	/// <summary>
	/// Height switches on the vertical overflow mode. In Overflow it is the text's preferred
	/// height.
	/// </summary>
	public override float height
	{
		get
		{
            switch (_text.verticalOverflow)
            {
                case VerticalWrapMode.Overflow:
                    return _text.preferredHeight;

                case VerticalWrapMode.Truncate:
                default:
                    {
                        // Truncate and any other mode report the rect height.
                        return base.height;
                    }
            }
		}
	}

	public override Vector2 size
	{
		get
		{
			// Returns the rect size, not the overflow-aware width and height above.
			return base.size;
		}
	}

	public string text
	{
        get { return _text.text; }
        set { _text.text = value; }
	}

	public Color color
	{
        get { return _text.color; }
        set { _text.color = value; }
	}

	public TextAnchor alignment
	{
        get { return _text.alignment; }
        set { _text.alignment = value; }
    }

    public int fontSize
    {
        get { return _text.fontSize; }
        set { _text.fontSize = value; }
    }
}
