/*
 * Wraps a RectTransform with plain position and size properties in anchored-position space. The
 * edge properties treat anchoredPosition as the rect's centre, which holds only with a centred
 * pivot. Subclasses such as Text2D override them.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class RectTransform2D : MonoBehaviour
{
	protected RectTransform _rectT;

	protected virtual void Awake()
	{
		_rectT = GetComponent<RectTransform>();
	}

	public bool visible
	{
		get
		{
			return gameObject.activeSelf;
		}

		set
		{
			gameObject.SetActive(value);
		}
	}

	public virtual float x
	{
		get
		{
			return _rectT.anchoredPosition.x;
		}

		set
		{
			_rectT.anchoredPosition = new Vector2(value, _rectT.anchoredPosition.y);
		}
	}

	public virtual float y
	{
		get
		{
			return _rectT.anchoredPosition.y;
		}

		set
		{
			_rectT.anchoredPosition = new Vector2(_rectT.anchoredPosition.x, value);
		}
	}

	public virtual Vector2 position
	{
		get
		{
			return _rectT.anchoredPosition;
		}

		set
		{
			_rectT.anchoredPosition = value;
		}
	}

	public virtual float left
	{
		get
		{
			// Example: x 100 and width 40 give left 80; setting left to 0 moves x to 20.
			return (_rectT.anchoredPosition.x - (_rectT.rect.width / 2));
		}

		set
		{
			_rectT.anchoredPosition = new Vector2(value + (_rectT.rect.width / 2), _rectT.anchoredPosition.y);
		}
	}

	public virtual float right
	{
		get
		{
			return (_rectT.anchoredPosition.x + (_rectT.rect.width / 2));
		}

		set
		{
			_rectT.anchoredPosition = new Vector2(value - (_rectT.rect.width / 2), _rectT.anchoredPosition.y);
		}
	}

	public virtual float top
	{
		get
		{
			return (_rectT.anchoredPosition.y + (_rectT.rect.height / 2));
		}

		set
		{
			// Setting top to 300 on a rect 50 high puts the centre at 275.
			_rectT.anchoredPosition = new Vector2(_rectT.anchoredPosition.x, value - (_rectT.rect.height / 2));
		}
	}

	public virtual float bottom
	{
		get
		{
			return (_rectT.anchoredPosition.y - (_rectT.rect.height / 2));
		}

		set
		{
			_rectT.anchoredPosition = new Vector2(_rectT.anchoredPosition.x, value + (_rectT.rect.height / 2));
		}
	}

	public virtual float width
	{
		get
		{
			return _rectT.rect.width;
		}

		set
		{
			// sizeDelta equals the width only when the horizontal anchors meet at one point, while
			// the getter reads the actual rect.
			_rectT.sizeDelta = new Vector2(value, _rectT.sizeDelta.y);
		}
	}

	public virtual float height
	{
		get
		{
			return _rectT.rect.height;
		}

		set
		{
			_rectT.sizeDelta = new Vector2(_rectT.sizeDelta.x, value);
		}
	}

	public virtual Vector2 size
	{
		get
		{
			return _rectT.rect.size;
		}

		set
		{
			_rectT.sizeDelta = value;
		}
	}
}
