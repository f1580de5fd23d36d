using UnityEngine;

/// <summary>
/// The day's money on the HUD, and the stars it earns against GameManager.starGoal1..3.
/// </summary>
public class MoneyCounter : MonoBehaviour
{
	public MoneyCredit credit;

	private int _money;

	private static MoneyCounter _instance = null;
	public static MoneyCounter Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<MoneyCounter>();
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

	public int money
	{
		get { return _money; }
		set { _money = value; credit.setValue(value); }
	}

	public void init()
	{
		money = 0;
	}

	/// <summary>
	/// 0 below starGoal1.
	/// </summary>
	public int getStars()
	{
		if (_money >= GameManager.starGoal3) return 3;
		if (_money >= GameManager.starGoal2) return 2;
		if (_money >= GameManager.starGoal1) return 1;
		return 0;
	}
}
