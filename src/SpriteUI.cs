using UnityEngine;

/// <summary>
/// Represents a sprite object which can be used as an UI element
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
public class SpriteUI : TransformUI
{
    /// <summary>
    /// Cached once in Awake; every member below goes through it, so none of them work before Awake
    /// has run.
    /// </summary>
    private SpriteRenderer _renderer;

    /// <summary>
    /// Awake method.
    /// Initializes and configures the object before the Start and immediately after the object creation
    /// </summary>
    private void Awake()
    {
        _renderer = GetComponent<SpriteRenderer>();
    }

    #region SCALE AND SIZE SETTERS / GETTERS

    /// <summary>
    /// Getter/Setter of the sprite width
    /// </summary>
    public float width
    {
        // Size in parent space: sprite bounds times local scale, e.g. a sprite 2 units wide at
        // scale 3 gives 6. With no sprite it returns 0.
        get { return _renderer.sprite == null ? 0 : _renderer.sprite.bounds.size.x * transform.localScale.x; }
        set
        {
            // Writes scale rather than size, so a sprite must be assigned first, e.g. width 4 on a
            // 2-unit sprite sets scale.x to 2.
            Vector3 s = transform.localScale;
            s.x = value / _renderer.sprite.bounds.size.x;
            transform.localScale = s;
        }
    }

    /// <summary>
    ///  Getter/Setter of the sprite height
    /// </summary>
    public float height
    {
        get { return _renderer.sprite == null ? 0 : _renderer.sprite.bounds.size.y * transform.localScale.y; }
        set
        {
            Vector3 s = transform.localScale;
            s.y = value / _renderer.sprite.bounds.size.y;
            transform.localScale = s;
        }
    }

    /// <summary>
    /// Getter/Setter of the sprite size, width and height respectively
    /// </summary>
    public Vector2 size
    {
        // Both axes go through the width and height getters, so each one includes the current
        // scale.
        get { return _renderer.sprite == null ? Vector2.zero : new Vector2(width, height); }
        set
        {
            Vector3 s = transform.localScale;
            s.x = value.x / _renderer.sprite.bounds.size.x;
            s.y = value.y / _renderer.sprite.bounds.size.y;
            transform.localScale = s;
        }
    }

    #endregion

    #region POSITION GETTERS

    /// <summary>
    /// Returns the center point of the sprite
    /// </summary>
    public Vector2 center
    {
        // This is the sprite bounds centre in the sprite's own space, unscaled, not this object's
        // position.
        get { return _renderer.sprite.bounds.center; }
    }

    /// <summary>
    /// Returns the top side y of the object
    /// </summary>
    public float top
    {
        // The edge members assume x and y are the sprite's centre, i.e. a centred pivot. For
        // example, y 10 with height 4 gives a top of 12.
        get { return y + height / 2; }
        set { y = value - height / 2; }
    }

    /// <summary>
    /// Returns the right side x of the object
    /// </summary>
    public float right
    {
        get { return x + width / 2; }
        set { x = value - width / 2; }
    }

    /// <summary>
    /// Returns the bottom side y of the object
    /// </summary>
    public float bottom
    {
        get { return y - height / 2; }
        set { y = value + height / 2; }
    }

    /// <summary>
    /// Returns the left side x of the object
    /// </summary>
    public float left
    {
        get { return x - width / 2; }
        set { x = value + width / 2; }
    }

    #endregion

    #region SPECIFIC SPRITE PARAMETERS

    /// <summary>
    /// Color of the sprite
    /// </summary>
    public Color color
    {
        get { return _renderer.color; }
        set { _renderer.color = value; }
    }

    /// <summary>
    /// Unity native sprite
    /// </summary>
    public Sprite sprite
    {
        get { return _renderer.sprite; }
        set { _renderer.sprite = value; }
    }

    public int sortingLayerID
    {
        get { return _renderer.sortingLayerID; }
        set { _renderer.sortingLayerID = value; }
    }

    public string sortingLayerName
    {
        get { return _renderer.sortingLayerName; }
        set { _renderer.sortingLayerName = value; }
    }

    public int sortingOrder
    {
        get { return _renderer.sortingOrder; }
        set { _renderer.sortingOrder = value; }
    }

    #endregion

}
