using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The day's goal on the HUD: money, customers served or satisfaction points, by game type.
/// </summary>
public class GoalCounter : MonoBehaviour
{
	public Text label;
	public Image bar;
	public Image icon;
	/// <summary>
	/// Indexed by GameManager.GameType.
	/// </summary>
	public Sprite[] sprites;

	private int _value;

	private static GoalCounter _instance = null;
	public static GoalCounter Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<GoalCounter>();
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

	/// <summary>
	/// The progress itself; in satisfaction days GameManager adds and removes points here.
	/// </summary>
	public int satisfaction
	{
		get { return _value; }
		set { _value = value; refresh(); }
	}

	public void init()
	{
		icon.sprite = sprites[(int)GameManager.Instance.gameType];
		satisfaction = GameManager.goalStart;
	}

	public void validateOrder(int amount)
	{
		satisfaction += amount;
	}

	/// <summary>
	/// The tutorial day has no goal to miss.
	/// </summary>
	public bool isGoalLeft()
	{
		return !GameUI.trainingMode && _value < GameManager.goal;
	}

	/// <summary>
	/// The full bar is satisfactionBar times the goal, so the goal mark sits below its end.
	/// </summary>
	private void refresh()
	{
		label.text = _value + "/" + GameManager.goal;
		bar.fillAmount = Mathf.Clamp01(_value / (GameManager.goal * GameManager.Instance.satisfactionBar));
	}
}
