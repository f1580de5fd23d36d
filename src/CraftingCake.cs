/*
 * Represents the cupcake being assembled in the crafting area, with a lazily found shared
 * Instance. Adding an item goes through the base Cupcake validation and then plays a scale tween,
 * a rank-specific sound and the onAddItem event. Pressing starts a drag through DragSystemUI: the
 * stack hides and disables itself while DragItems shows a copy of its types that follows the
 * mouse. A drop is resolved by the target's name into trash, a showcase slot or an order. On
 * success both this stack and the dragged copy are cleared, and OnStopDrag restores what remains.
 */
using UnityEngine;


public class CraftingCake : Cupcake, IDraggableUI {
	

	#region [ vars ]

	/// <summary>
	/// Scale factor that the tallest stacks reach in getScaleMultiply.
	/// </summary>
	const float MIN_MULTIPLY = 0.6f;
	const float MAX_MULTIPLY = 1;

	/// <summary>
	/// Visible only while the stack holds items: addItem turns it on, clear and hide turn it off,
	/// and show restores it from items.Count.
	/// </summary>
	public GameObject shadow;
	TweenScaleUI _tweenScale;

	public event System.Action onAddItem = delegate {};
	public event System.Action onTrash = delegate {};

	#endregion




	#region [ IOC ]

	/// <summary>
	/// Set by the first Awake; otherwise FindObjectOfType looks it up on first access.
	/// </summary>
	static CraftingCake _instance = null;
	public static CraftingCake Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<CraftingCake>();
			}
			return _instance;
		}
	}

	#endregion

	

	#region [ MonoBehaviour functions ]

	public override void Awake() {
		if (_instance == null) {
			_instance = this;
		}
		_tweenScale = GetComponent<TweenScaleUI>();
		base.Awake();
	}


	#endregion



	#region [ IDrag Piece of cake to DropItem functions ]

	public void OnMouseDown() {

		// Presses are ignored when the game is not running, and in training mode until crafting
		// drops are enabled.
		if(!GameUI.Instance.isRunning() || (!TutoManager.craftingDropEnabled && GameUI.trainingMode)) return;

		// A drag only begins when the stack holds at least one item.
		if(length>=1)
			DragSystemUI.Instance.pointerDown(gameObject);
	}

	public void OnMouseUp() {
		DragSystemUI.Instance.pointerUp();
		OnStopDrag();
	}

	/// <summary>
	/// The copy in DragItems is rebuilt from this stack's types, so hiding and disabling the
	/// originals here does not change what is dragged.
	/// </summary>
	public void OnStartDrag() {
		DragItems.Instance.show(this);
		hide();
		deactivate();
		ShowCaseManager.Instance.setDropMode(true);
		OnDrag();
	}

	public void OnDrag() {
		Vector2 point = CameraUI.camera.ScreenToWorldPoint(Input.mousePosition);
		DragItems.Instance.transform.position = point;
	}

	/// <summary>
	/// The collider is re-enabled only if items remain, so a stack emptied by a successful drop
	/// stays inactive.
	/// </summary>
	public void OnStopDrag() {
		DragItems.Instance.hide();
		show();
		ShowCaseManager.Instance.setDropMode(false);
		if(!isEmpty()) activate();
	}

	/// <summary>
	/// The kind of drop is chosen from the target's name, in this order: exact "Trash", then names
	/// containing "Vitrine", then names containing "Order".
	/// </summary>
	public void OnDrop(GameObject dropTarget) {

		// trash
		if(dropTarget.name=="Trash") {
			if(!GameUI.trainingMode || TutoManager.trashEnabled) { 
				clear();
				DragItems.Instance.cupcake.clear();
				SoundManager.Instance.PlaySound(SoundManager.Instance.goToTrash, 0f);
				GameUI.Instance.nothingTrashed = false;

				// The trash counter only grows after the first day.
				if(GameManager.currentDay>0)
					PrefManager.Instance.cupcakeTrashed.val++;

				if(onTrash!=null)
					onTrash();

			}
		}

		// showcase
		else if(dropTarget.name.Contains("Vitrine")) {
			if(TutoManager.showCaseEnabled || !GameUI.trainingMode) { 

				// The showcase only accepts stacks of two or more items.
				if(length<2) return;

				// The slot index is the text after the last '#'. For example, "Vitrine#3" gives 3.
				int index = int.Parse(dropTarget.name.Substring(dropTarget.name.LastIndexOf("#")+1));
				if(ShowCaseManager.Instance.isEmptySlot(index)) {
					ShowCaseManager.Instance.setCupcake(index, types);
					clear();
					DragItems.Instance.cupcake.clear();
				} else {
					// When the aimed slot is taken, the next free slot is used. A negative index
					// means there is none, and the stack is kept.
					int freeIndex = ShowCaseManager.Instance.getNextFreeSlot();
					if(freeIndex >= 0) {
						ShowCaseManager.Instance.setCupcake(freeIndex, types);
						clear();
						DragItems.Instance.cupcake.clear();
					}
				}
			}
		}

		// order
		else if(dropTarget.name.Contains("Order")) {
			onOrderDrop(dropTarget);
		}
	}

	// check if order is near
	public void OnDropOut() {

		// Among visible orders whose rect overlaps the dragged copy, this picks the one with the
		// nearest center. If none overlaps, nothing happens.
		float d;
		float distance = float.MaxValue;
		GameObject target = null;
		foreach(Order order in OrderManager.Instance.orders) {
			if(!order.visible) continue;
			d = Vector2.Distance(DragItems.Instance.cupcake.rect.center, order.rect.center);
			if(DragItems.Instance.cupcake.rect.Overlaps(order.rect) && d < distance) {
				distance = d;
				target = order.gameObject;
			}
		}
		if(target!=null && target.name.Contains("Order")) {
			onOrderDrop(target);
		}
	}


	void onOrderDrop(GameObject target) {

		// Once the timer runs out, orders are accepted only in training mode.
		if(!GameTimer.Instance.isTimeLeft() && !GameUI.trainingMode) return;

		int index = int.Parse(target.name.Substring(target.name.LastIndexOf("#")+1));
		if(OrderManager.Instance.validate(index, types)) {
			clear();
			DragItems.Instance.cupcake.clear();
			AchievementsManager.dropCupcakeLenght(OrderManager.Instance.lastValidateOrder.cupcake.length);
		} else {
			SoundManager.Instance.PlaySound(SoundManager.Instance.wrongItem, 0f);
			GameUI.Instance.onBadOrder(index, true);
		}
	}





	#endregion

	

	#region [ functions ]

	public override bool addItem(Item.Type type, bool constructMode=false) {

		// When the base class refuses the item, only the error sound plays and the stack is left
		// unchanged.
		if(!base.addItem(type, constructMode))
		{
			SoundManager.Instance.PlaySound(SoundManager.Instance.wrongItem, 0f);
			return false;
		}

		shadow.SetActive(true);

		// The tween target shrinks as the stack grows, so taller cupcakes grow less.
		_tweenScale.multiply = getScaleMultiply();
		_tweenScale.setToStart();
		_tweenScale.playForward();

		activate();

		SoundManager.Instance.PlaySound(SoundManager.Instance.dropItems[(int)Item.getRank(type)], 0f);

		if(onAddItem != null)
			onAddItem();

		return true;
	}

	public override void clear() {
		shadow.SetActive(false);
		base.clear();
	}

	public void show() {
		shadow.SetActive(items.Count>0);
		foreach(GameObject go in items)
			go.SetActive(true);
	}

	public void hide() {
		shadow.SetActive(false);
		foreach(GameObject go in items)
			go.SetActive(false);
	}

	/// <summary>
	/// Maps collider height to a scale between 1 and MIN_MULTIPLY. For example, height 135 gives n
	/// = 0.5 and a result of 0.8; heights of 95 or less give 1, and 175 or more give 0.6.
	/// </summary>
	float getScaleMultiply() {
		float n = (height-95)/80; // between 0 and 1
		n = Mathf.Clamp01(n);
		return Mathf.Lerp(1, MIN_MULTIPLY, n);
	}


	#endregion
}
