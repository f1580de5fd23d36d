/*
 * Tags a GameObject with a single Item.Type value.
 */
using UnityEngine;

public class DropItem : MonoBehaviour {

	public Item.Type type;

}
