/*
 * Shows the items panel for a constrained order: child i is shown only when the list holds the
 * Item.Type whose value is i, so the array follows the enum order; the list is kept for
 * Order.types.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class OrderItems : MonoBehaviour
{
	public GameObject[] items;
	public List<Item.Type> types;

	public void setTypes(List<Item.Type> types)
	{
		gameObject.SetActive(true);
		this.types = types;

		for(int i=0;i<items.Length; i++)
			items[i].SetActive( types.Contains( (Item.Type)i ) );
	}
}
