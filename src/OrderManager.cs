/*
 * Runs the customer orders shown in the fixed slots of the `orders` array. Each slot index also
 * indexes `BuddyManager.buddies`, so the two arrays must line up. `Update` counts down a
 * randomized delay and may then call `launchOrder`, which fills a free slot with a generated
 * recipe and sends a buddy in. `validate` checks a submitted cupcake against the slot's order type
 * and stores its price, tips and satisfaction score in the `lastOrder*` properties for other code
 * to read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OrderManager : MonoBehaviour
{
	public const int TOTAL_ORDERS = 5;

	public Order[] orders;
	public int orderShown = 0;

	/// <summary>
	/// Starts at `float.MaxValue`, so no timed spawn happens until `reinitDelayTime` sets a real
	/// delay; `refresh` puts it back.
	/// </summary>
	private float _time = float.MaxValue;

	// retenir la commande validée
	public int lastValidateOrderId { get; private set; }
	public Order lastValidateOrder { get { return orders[lastValidateOrderId]; } }
	public int lastOrderPrice { get; private set; }
	public int lastOrderTips { get; private set; }
	public int lastOrderGain { get { return lastOrderPrice + lastOrderTips; } }
	public int lastOrderSatisfaction { get; private set; }
	public int lastOrderSmiley { get; private set; }
	public float lastOrderElapsedTime { get; private set; }

	// singleton implementation
	private static OrderManager _instance = null;
	public static OrderManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<OrderManager>();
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
		init();
	}

	void Update() 
	{
		if (!GameUI.Instance.isRunning() || GameUI.paused || GameUI.trainingMode) return;

		_time -= Time.deltaTime;

		if (_time <= 0)
		{
			// `Random.Range(0,100)` yields 0–99, so `randomBuddy` 49 passes on 50 of 100 values.
			// If the roll or a check fails, the countdown restarts rather than retrying every
			// frame.
			if (isAvailableOrders() && orderShown < GameManager.currentMaxCustomers && UnityEngine.Random.Range(0,100) <= GameManager.randomBuddy)
			{
				launchOrder(true, false);
			}
			else
			{
				reinitDelayTime();
			}
		}
	}

	public void refresh()
	{
		orderShown = 0;
		_time = float.MaxValue;
		foreach (Order order in orders)
		{
			order.timer.updateGradient();
		}
	}

	public void clear()
	{
		foreach (Order order in orders)
		{
			order.stop();
			order.hide();
		}
	}

	public void launchOrder(bool immediate = false, bool fromOtherBuddy = false)
	{
		if (!GameUI.Instance.isRunning()) return;
		if (!isAvailableOrders()) return;

		int id;
		// Draws slots until it hits one whose buddy is available, so at least one available buddy
		// is needed for the loop to end.
		do
		{
			id = UnityEngine.Random.Range(0, orders.Length);
		} while (!BuddyManager.Instance.buddies[id].available);

		orders[id].setOrder(OrderGenerator.generate());
		
		// Immediate orders show the buddy at once; others wait 1–3 seconds.
		float time = (immediate ? 0 : UnityEngine.Random.Range(1.0f, 3.0f));
		BuddyManager.Instance.showRandomBuddy(id, time);

		reinitDelayTime();
	}

	public void launchDefinedOrder(int id, int buddy, List<Item.Type> cake = null)
	{
		// A null recipe falls back to a generated one.
		orders[id].setOrder(cake == null ? OrderGenerator.generate() : cake);
		BuddyManager.Instance.showBuddy(id, buddy, 1);
	}

	public void launchJokerOrder(int id, int buddy)
	{
		// The empty recipe does not decide acceptance; `validate` goes by the order's `type`.
		orders[id].setOrder(new List<Item.Type>());
		BuddyManager.Instance.showBuddy(id, buddy, 1);
	}

	public bool validate(int id, List<Item.Type> types)
	{
		// At least two item types are required.
		if (!orders[id].activated || types.Count < 2) return false;

		// The id, price and elapsed time are stored before the type check, so a rejected cupcake
		// still overwrites them.
		lastValidateOrderId = id;

		// affecter le score satisfaction des pâtisseries

		lastOrderPrice = ItemsManager.getCupcakePrice(types);
		lastOrderElapsedTime = orders[id].timer.elapsedTime;

		// Type 1 accepts any cupcake, type 2 only needs the order's types to be contained, and any
		// other type needs an exact match.
		switch (orders[id].type)
		{
			case 1:
				// valide
				break;
			case 2:
				if (!Cupcake.containsTypes(orders[id].types, types))
				{
					return false;
				}
				break;
			default:
				if (!Cupcake.compareTypes(orders[id].types, types))
				{
					return false;
				}
				break;
		}

		// attribution des tips
		if (orders[id].restTimeFactor >= GameManager.Instance.tipsTimeMin)
		{
			// Maps the remaining time between `tipsTimeMin` and `tipsTimeMax` onto 0–1, and `Lerp`
			// clamps it. With min 0.2, max 0.8 and 0.5 left, the factor is 0.5. Tip factors of
			// 0.1–0.3 then give 0.2, and a price of 10 yields 2 tips.
			float factor = (orders[id].restTimeFactor - GameManager.Instance.tipsTimeMin) / (GameManager.Instance.tipsTimeMax - GameManager.Instance.tipsTimeMin);
			lastOrderTips = Mathf.FloorToInt(Mathf.Lerp(GameManager.Instance.tipsFactorMin, GameManager.Instance.tipsFactorMax, factor) * lastOrderPrice);
		}
		else
		{
			lastOrderTips = 0;
		}

		// attribution des points
		float satisfaction = orders[id].smiley.satisfaction;
		lastOrderSmiley = orders[id].smiley.smiley;

		// bonus or malus satisfaction: the smiley maps satisfactionMiddle to 0.5
		if (satisfaction >= 0.5f)
		{
			// mini -> maxi = normaliser entre 0 et 1
			satisfaction = (satisfaction - 0.5f) * 2;
			// Satisfaction 0.75 becomes 0.5 and earns half of `satisfactionBonus`, rounded.
			lastOrderSatisfaction = Mathf.RoundToInt(Mathf.Lerp(0.0f, GameManager.Instance.satisfactionBonus, satisfaction));
		}
		else
		{
			// Below the middle, 0.25 becomes 0.5 and gives half of `satisfactionMalus`.
			satisfaction *= 2;
			lastOrderSatisfaction = Mathf.RoundToInt(Mathf.Lerp(GameManager.Instance.satisfactionMalus, 0.0f, satisfaction));
		}

		orders[id].validate();
		GameManager.Instance.validateOrder();
		
		SoundManager.Instance.PlaySound(SoundManager.Instance.orderGood);
		SoundManager.Instance.PlaySound(SoundManager.Instance.orderTip);

		return true;
	}

	public void outOfTime(int id)
	{
		GameManager.Instance.unvalidateOrder(id);
		SoundManager.Instance.PlaySound(SoundManager.Instance.orderWrong);
        // Any customer leaving on timeout clears the no-customer-out flag.
        GameUI.Instance.noCustomerOut = false;
    }

	public void onOrderFinish(int id)
	{
		// Relaunches at once only when no order is shown, so the shop is never left empty outside
		// training.
		if (isAllAvailableOrders() && !GameUI.trainingMode)
		{
			launchOrder(true, false);
		}
	}

	public void stopAllOrders()
	{
		foreach (Order order in orders)
		{
			order.stop();
		}
	}

	public void goAllOut()
	{
		for (int i = 0; i < orders.Length; i++)
		{
			if (orders[i].activated)
			{
				// Active orders close; slots whose buddy is still walking in send it back instead.
				orders[i].close();
			}
			else if (BuddyManager.Instance.buddies[i].isMovingIn())
			{
				BuddyManager.Instance.buddies[i].goBackToStart();
			}
		}
	}

	public void pauseOrders()
	{
		foreach (Order order in orders)
		{
			order.pause();
		}
	}

	public void resumeOrders()
	{
		foreach (Order order in orders)
		{
			order.resume();
		}
	}

	public bool isAvailableOrders()
	{
		return orderShown < TOTAL_ORDERS;
	}

	public bool isAllAvailableOrders()
	{
		return orderShown == 0;
	}

	// retourner l'id d'un ordre aléatoires, sinon -1 si aucunes commandes
	public int getRandomAvailableOrder()
	{
		// Returns -1 when all five slots are shown; otherwise it loops like `launchOrder`, but
		// over `TOTAL_ORDERS`.
		if (!isAvailableOrders()) return -1;
		int id;
		do
		{
			id = UnityEngine.Random.Range(0, TOTAL_ORDERS);
		} while (!BuddyManager.Instance.buddies[id].available);
		return id;
	}

	private void init()
	{
		// Runs from `Awake`, so `BuddyManager.Instance` must already resolve. Each order and its
		// background move to the buddy's end x plus the background's own x offset, with y set to
		// 0.
		for (int i = 0; i < orders.Length; i++)
		{
			// récupéreration de leur background
			float x = BuddyManager.Instance.buddies[i].endPos;
			RectTransform background = orders[i].background.GetComponent<RectTransform>();
			Vector2 endPos = new Vector2(x + background.anchoredPosition.x, 0.0f);
			background.anchoredPosition = endPos;
			orders[i].transform.localPosition = endPos;
		}
	}

	private void reinitDelayTime()
	{
		// A delay of 5 and a range of 2 give a float between 3 and 7 seconds.
		_time = (GameManager.Instance.customersDelay + UnityEngine.Random.Range(-GameManager.Instance.customersRange, GameManager.Instance.customersRange));
	}

	private void testNewBuddy()
	{
		if (GameUI.trainingMode) return; // pas en mode entrainement
		// Also caps at `currentMaxCustomers` and skips training mode, then launches with a delay
		// and `fromOtherBuddy` set.
		if (orderShown >= GameManager.currentMaxCustomers || orderShown >= TOTAL_ORDERS) return;

		if (UnityEngine.Random.Range(0, 100) <= GameManager.randomBuddy)
		{
			Debug.Log("ajout d'un nouveau Buddy");
			launchOrder(false, true);
		}
	}
}
