/*
 * Draggable cupcake in a showcase slot. A press hands it to DragSystemUI, and a drag copies it
 * into DragItems and hides it. A drop is routed by the target's name: "Trash" clears the slot,
 * "Vitrine" moves the cake, "Order" delivers it. OnDropOut instead delivers to the nearest visible
 * order whose rect overlaps the dragged copy. Instance keeps the first cake that wakes or is
 * found.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowCaseCake : Cupcake, IDraggableUI
{
	private static ShowCaseCake _instance = null;

	public static ShowCaseCake Instance
	{
		get 
		{ 
			if (_instance == null) 
				_instance = FindObjectOfType<ShowCaseCake>();
			return _instance; 
		}
	}

	public int slotId;
	public GameObject shadow;

	private TweenScaleUI _tweenScale;

	public override void Awake()
	{
		if (_instance == null) 
			_instance = this;
		_tweenScale = GetComponent<TweenScaleUI>();
		base.Awake();
	}

	public void OnMouseDown()
	{
		DragSystemUI.Instance.pointerDown(gameObject);
	}

	public void OnMouseUp()
	{
		DragSystemUI.Instance.pointerUp();
		OnStopDrag();
	}

	public void OnStartDrag()
	{
		DragItems.Instance.show(this);
		hide();
		deactivate();

		OnDrag();
	}

	public void OnDrag()
	{
		Vector2 mousePosition = CameraUI.camera.ScreenToWorldPoint(Input.mousePosition);
		DragItems.Instance.transform.position = mousePosition;
	}

	public void OnStopDrag()
	{
		DragItems.Instance.hide();
		// It becomes draggable again only if the slot still holds items.
		show();

		if(!isEmpty())
			activate();
	}

	public void OnDrop(GameObject dropTarget)
	{
		if(dropTarget.name == "Trash")
		{
			// In training mode, trashing works only once TutoManager enables it.
			if(!GameUI.trainingMode || TutoManager.trashEnabled)
			{
				ShowCaseManager.Instance.clearSlot(slotId);
				DragItems.Instance.cupcake.clear();
				
				SoundManager.Instance.PlaySound(SoundManager.Instance.goToTrash, 0f);

				GameUI.Instance.nothingTrashed = false;
				PrefManager.Instance.cupcakeTrashed.val++;
			}
		}
		else if(dropTarget.name.Contains("Vitrine"))
		{
			// The slot number follows the last '#', e.g. "Vitrine#2" gives 2.
			int id = int.Parse(dropTarget.name.Substring(dropTarget.name.LastIndexOf("#") + 1));
			if(id == slotId) return;

			// The cake moves only into an empty slot, and its own slot is cleared in both cases.
			if(ShowCaseManager.Instance.isEmptySlot( id ))
			{
				ShowCaseManager.Instance.setCupcake(id, types);
			}
			ShowCaseManager.Instance.clearSlot(slotId);
			DragItems.Instance.cupcake.clear();
		}
		else if(dropTarget.name.Contains("Order"))
		{
			 onOrderDrop(dropTarget);
		}
	}
	
	/// <summary>
	/// Among visible orders whose rect overlaps the dragged copy, it keeps the one with the closest
	/// centre.
	/// </summary>
	public void OnDropOut()
	{
		float dist;
		GameObject target = null;
		float minDist = float.MaxValue;

		foreach(Order order in OrderManager.Instance.orders)
		{
			if(!order.visible) continue;
			dist = Vector2.Distance(DragItems.Instance.cupcake.rect.center, order.rect.center);
			if(DragItems.Instance.cupcake.rect.Overlaps(order.rect) && dist < minDist)
			{
				minDist = dist;
				target = order.gameObject;
			}
		}
		
		if(target != null && target.name.Contains("Order"))
		{
			onOrderDrop(target);
		}
	}

	private void onOrderDrop(GameObject target)
	{
		// Once game time is up, no order accepts deliveries, except in training mode.
		if(!GameTimer.Instance.isTimeLeft() && !GameUI.trainingMode) return;

		int id = int.Parse(target.name.Substring(target.name.LastIndexOf("#") + 1));
		
		// On success the slot and the drag copy are cleared; otherwise the cake stays, and the
		// order is reported as bad.
		if(OrderManager.Instance.validate(id, types))
		{
			ShowCaseManager.Instance.clearSlot(slotId);
			DragItems.Instance.cupcake.clear();
		}
		else
		{
			SoundManager.Instance.PlaySound(SoundManager.Instance.wrongItem, 0f);
			
			GameUI.Instance.onBadOrder(id, false);
		}
	}

	/// <summary>
	/// Only when the base accepts the items does the cake scale in, become draggable and show its
	/// shadow.
	/// </summary>
	public override bool setItems(List<Item.Type> types)
	{
      	if(!base.setItems(types)) return false;

		_tweenScale.playForward();
		activate();
		shadow.SetActive(true);

		return true;
	}

	public void show()
	{
		foreach(GameObject item in items)
			item.SetActive(true);

		if(length > 0) shadow.SetActive(true);
	}

	public void hide()
	{
		foreach(GameObject item in items)
			item.SetActive(false);

		shadow.SetActive(false);
	}

	public override void clear()
	{
		base.clear();
		shadow.SetActive(false);
	}
}
