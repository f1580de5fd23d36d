/*
 * Base for scene objects whose interaction is switched through their BoxCollider2D: activating
 * enables the collider and deactivating disables it. Visibility toggles the GameObject through
 * overridable show and hide.
 */
using UnityEngine;

public class InteractiveUI : MonoBehaviour
{
	protected bool _activated = false;
	protected BoxCollider2D _collider;

	protected virtual void Awake()
	{
		_collider = GetComponent<BoxCollider2D>();
	}

	public virtual bool activated
	{
		get
		{
			return _activated;
		}

		set
		{
			setActivated(value);
		}
	}

    public virtual bool visible
    {
        get
        {
            return gameObject.activeSelf;
        }

        set
        {
            if (value)
            {
                show();
            }
            else
            {
                hide();
            }
        }
    }

    public BoxCollider2D collider
    {
        get { return _collider; }
    }

    public virtual void show()
    {
        gameObject.SetActive(true);
    }

    public virtual void hide()
    {
        gameObject.SetActive(false);
    }

	public virtual void activate()
	{
		setActivated(true);
	}
	
	public virtual void deactivate()
	{
		setActivated(false);
	}

	public virtual void setActivated(bool b)
	{
		_activated = b;
		// Needs a BoxCollider2D on the object, since Awake caches it and this line uses it
		// directly.
		_collider.enabled = b;
	}
}
