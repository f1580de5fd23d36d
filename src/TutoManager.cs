using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The day 0 tutorial: the arrow leads through a guided cupcake, a free order, the showcase and the
/// trash, each customer coming once the previous one has left.
/// </summary>
public class TutoManager : MonoBehaviour
{
	enum Step { Build, Free, ShowCase, Serve, Trash, End }

	public static bool craftingDropEnabled = false;
	public static bool trashEnabled = false;
	public static bool showCaseEnabled = false;
	public static bool showTrash = false;
	public static bool allItemsUnlocked = false;

	public TutoArrow arrow;
	public Transform trash;

	private Step _step = Step.End;
	private Order _order;
	private Transform _target;
	private Transform _back;

	private static TutoManager _instance = null;
	public static TutoManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<TutoManager>();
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

	// The hooks stay on for the scene; outside the tutorial _step is End and they do nothing.
	void Start()
	{
		foreach (Order order in OrderManager.Instance.orders)
		{
			order.onShowFinish += onOrderShow;
			order.onValidate += onOrderValidate;
			order.onHideFinish += onOrderHide;
		}
		CraftingCake.Instance.onAddItem += onAddItem;
		CraftingCake.Instance.onTrash += onTrash;
		ShowCaseManager.Instance.onChange += onShowCaseChange;
	}

	public void reinit()
	{
		craftingDropEnabled = trashEnabled = showCaseEnabled = showTrash = allItemsUnlocked = false;
		_step = Step.End;
		_back = null;
		arrow.visible = false;
	}

	public void initItems()
	{
		for (int i = 0; i < Item.TOTAL_ITEMS; i++)
		{
			ItemsManager.enabledItems[i] = ItemsManager.unlockedItems.Contains((Item.Type)i);
		}
		ItemsManager.Instance.unlockBaseItems(ItemsManager.unlockedItems);
	}

	public void startTuto()
	{
		_step = Step.Build;
		ItemsManager.Instance.setItemActive(-1);
		launch(0, ItemsManager.unlockedItems);
	}

	/// <summary>
	/// After a wrong serve from crafting: the trash opens and the arrow points at it until the
	/// cupcake is trashed, then goes back.
	/// </summary>
	public void showTutoTrash()
	{
		trashEnabled = true;
		if (_back == null) _back = _target;
		point(trash);
	}

	// Customer id comes to order slot id with look id.
	void launch(int id, List<Item.Type> cake)
	{
		_order = OrderManager.Instance.orders[id];
		if (cake == null) OrderManager.Instance.launchJokerOrder(id, id);
		else OrderManager.Instance.launchDefinedOrder(id, id, cake);
	}

	void point(Transform target)
	{
		_target = target;
		arrow.position = target.position;
		arrow.show();
	}

	// One shelf at a time, in unlockedItems order; once the cupcake is whole, on to the order.
	void guide()
	{
		int n = CraftingCake.Instance.length;
		if (n < ItemsManager.unlockedItems.Count)
		{
			int id = (int)ItemsManager.unlockedItems[n];
			ItemsManager.Instance.setItemActive(id);
			point(ItemsManager.Instance.baseItems[id].transform);
		}
		else
		{
			ItemsManager.Instance.setItemActive(-1);
			craftingDropEnabled = true;
			point(_order.transform);
		}
	}

	void onOrderShow()
	{
		if (_step == Step.Build)
		{
			guide();
		}
		else if (_step == Step.Free)
		{
			allItemsUnlocked = showTrash = true;
			ItemsManager.Instance.setAllItemActivated(true);
			point(_order.transform);
		}
	}

	// Build, Free and Serve each end with their order served.
	void onOrderValidate()
	{
		if (_step == Step.End) return;
		arrow.hide();
		_back = null;
		_step++;
	}

	void onOrderHide()
	{
		switch (_step)
		{
			case Step.Free:
				launch(1, null);
				break;
			case Step.ShowCase:
				showCaseEnabled = true;
				point(ShowCaseManager.Instance.showcases[0].transform);
				break;
			case Step.Trash:
				trashEnabled = true;
				point(CraftingCake.Instance.isEmpty() ? ItemsManager.Instance.baseItems[(int)ItemsManager.unlockedItems[0]].transform : trash);
				break;
		}
	}

	void onAddItem()
	{
		if (_step == Step.Build) guide();
		else if (_step == Step.Trash) point(trash);
	}

	void onTrash()
	{
		if (_step == Step.Trash)
		{
			_step = Step.End;
			arrow.hide();
			GameUI.Instance.onTutoEnd();
		}
		else if (_back != null)
		{
			point(_back);
			_back = null;
		}
	}

	// A cupcake stored in the showcase brings a customer ordering that very cupcake.
	void onShowCaseChange()
	{
		if (_step != Step.ShowCase || ShowCaseManager.Instance.isEmpty()) return;
		_step = Step.Serve;
		ShowCase showcase = ShowCaseManager.Instance.showcases[ShowCaseManager.Instance.lastShowCaseAdded];
		point(showcase.transform);
		launch(2, new List<Item.Type>(showcase.cupcake.types));
	}
}
