using UnityEngine;

/// <summary>
/// The customers: buddies[i] walks from startPos to its endPos at order slot i, and later on to
/// exitPos. Walking stops while paused.
/// </summary>
public class BuddyManager : MonoBehaviour
{
	public Buddy[] buddies;
	public Sprite[] looks;
	public float startPos = -500;
	public float exitPos = 500;
	public float walkTime = 1.5f;

	private bool _paused = false;

	private static BuddyManager _instance = null;
	public static BuddyManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<BuddyManager>();
			}
			return _instance;
		}
	}

	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
		}
	}

	void Update()
	{
		if (_paused) return;

		foreach (Buddy buddy in buddies)
		{
			buddy.move(Time.deltaTime);
		}
	}

	public void clear()
	{
		_paused = false;
		foreach (Buddy buddy in buddies)
		{
			buddy.clear();
		}
	}

	public void pauseBuddies()
	{
		_paused = true;
	}

	public void resumeBuddies()
	{
		_paused = false;
	}

	public void showRandomBuddy(int orderId, float delay)
	{
		showBuddy(orderId, Random.Range(0, looks.Length), delay);
	}

	/// <summary>
	/// buddy is the index of the look in looks.
	/// </summary>
	public void showBuddy(int orderId, int buddy, float delay)
	{
		buddies[orderId].show(orderId, looks[buddy], delay);
	}
}
