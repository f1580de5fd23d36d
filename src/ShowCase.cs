/*
 * One display slot holding a cupcake, whose box collider serves as its activation switch; filling
 * the slot turns the collider off and plays the showcase sound.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowCase : InteractiveUI {

	public Cupcake cupcake;

	private BoxCollider2D _boxCollider;

	protected override void Awake()
	{
		base.Awake();
		_boxCollider = GetComponent<BoxCollider2D>();
	}

	public override void setActivated(bool b)
	{
		_boxCollider.enabled = b;
	}

	public void setCupcake(List<Item.Type> types)
	{
		cupcake.setItems(types);
		_boxCollider.enabled = false;
		SoundManager.Instance.PlaySound(SoundManager.Instance.showCase, 0f);
	}
}
