using UnityEngine;

/// <summary>
/// An ingredient shelf. Dragging it shows its item under the pointer, and dropping it on the
/// crafting station adds the item to the crafting cake.
/// </summary>
public class BaseItem : InteractiveUI, IDraggableUI
{
	/// <summary>
	/// Name of the station's own drop target: the empty crafting cake's collider is off.
	/// </summary>
	public const string CRAFTING = "Crafting";

	public Item.Type type;
	public GameObject lockIcon;

	private bool _enabled = true;

	/// <summary>
	/// A locked shelf shows its lock and takes no input.
	/// </summary>
	public void setEnabled(bool b)
	{
		_enabled = b;
		lockIcon.SetActive(!b);
		if (!b) base.setActivated(false);
	}

	public override void setActivated(bool b)
	{
		base.setActivated(b && _enabled);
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
		DragItems.Instance.show(type);
		OnDrag();
	}

	public void OnDrag()
	{
		Vector2 point = CameraUI.camera.ScreenToWorldPoint(Input.mousePosition);
		DragItems.Instance.transform.position = point;
	}

	public void OnStopDrag()
	{
		DragItems.Instance.hide();
	}

	public void OnDrop(GameObject dropTarget)
	{
		if (dropTarget.name == CRAFTING || dropTarget == CraftingCake.Instance.gameObject)
			CraftingCake.Instance.addItem(type);
	}

	public void OnDropOut()
	{
	}
}
