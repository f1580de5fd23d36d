using UnityEngine;

/// <summary>
/// A customer, paired by index with an order slot. BuddyManager moves it; while available it waits
/// hidden.
/// </summary>
public class Buddy : MonoBehaviour
{
	/// <summary>
	/// X where the customer stops at its order. OrderManager reads it in its Awake, so it is set in
	/// the inspector.
	/// </summary>
	public float endPos;
	public SpriteRenderer sprite;

	private bool _available = true;
	private bool _in = false;
	private int _id;
	private float _delay;
	private float _from;
	private float _to;
	/// <summary>
	/// Walk progress; 1 or more means standing.
	/// </summary>
	private float _t = 1;

	public bool available { get { return _available; } }

	public bool isMovingIn()
	{
		return _in && _t < 1;
	}

	/// <summary>
	/// The slot counts as taken in OrderManager.orderShown from now until the customer has left.
	/// </summary>
	public void show(int id, Sprite look, float delay)
	{
		_id = id;
		_available = false;
		OrderManager.Instance.orderShown++;
		sprite.sprite = look;
		_delay = delay;
		_in = true;
		walk(BuddyManager.Instance.startPos, endPos);
	}

	public void goBackToStart()
	{
		_delay = 0;
		_in = false;
		walk(transform.localPosition.x, BuddyManager.Instance.startPos);
	}

	public void goOut()
	{
		_in = false;
		walk(transform.localPosition.x, BuddyManager.Instance.exitPos);
	}

	public void clear()
	{
		_available = true;
		_t = 1;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Arriving shows the slot's order; having left frees the slot.
	/// </summary>
	public void move(float dt)
	{
		if (_t >= 1) return;
		if (_delay > 0)
		{
			_delay -= dt;
			return;
		}

		gameObject.SetActive(true);
		_t += dt / BuddyManager.Instance.walkTime;
		setX(Mathf.Lerp(_from, _to, _t));
		if (_t < 1) return;

		if (_in)
		{
			OrderManager.Instance.orders[_id].showOrder();
		}
		else
		{
			clear();
			OrderManager.Instance.orderShown--;
			OrderManager.Instance.onOrderFinish(_id);
		}
	}

	private void walk(float from, float to)
	{
		_from = from;
		_to = to;
		_t = 0;
		setX(from);
	}

	private void setX(float x)
	{
		Vector3 v = transform.localPosition;
		v.x = x;
		transform.localPosition = v;
	}
}
