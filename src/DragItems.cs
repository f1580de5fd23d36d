/*
 * Provides the single visual that follows the pointer during a drag, with a lazily found Instance.
 * It shows either one item's child object, picked by the Item.Type value, or a Cupcake copy
 * rebuilt from another stack's types. Awake hides it until show is called.
 */
using UnityEngine;


public class DragItems : MonoBehaviour {
	

	#region [ vars ]

	public GameObject[] items;

	public Cupcake cupcake;

	/// <summary>
	/// The type's integer value indexes items: only the child at that index is activated, and all
	/// others are turned off.
	/// </summary>
	public Item.Type type {
		get { return _type; }
		set { 
			_type = value;
			int index = (int)_type;
			for(int i=0; i<items.Length; i++) {
				items[i].SetActive(i==index);
			}
		}
	}
	Item.Type _type;

	#endregion
	
	
	

	#region [ IOC ]

	static DragItems _instance = null;
	public static DragItems Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<DragItems>();
			}
			return _instance;
		}
	}

	#endregion



	#region [ MonoBehaviour functions ]

	void Awake() {
		if(_instance==null) {
			_instance = this;
		}
		// Hidden at startup; each show call reactivates it.
		gameObject.SetActive(false);
	}

	#endregion



	#region [ functions ]

	// for item
	public void show(Item.Type type=Item.Type.None) {
		gameObject.SetActive(true);
		this.type = type;
		cupcake.gameObject.SetActive(false);
	}

	// for piece of cake
	public void show(Cupcake baseCupcake) {
		gameObject.SetActive(true);
		type = Item.Type.None;
		cupcake.gameObject.SetActive(true);
		// The copy is rebuilt without validation, then centered on its base for dragging.
		cupcake.setItems(baseCupcake.types);
		cupcake.center();
	}

	public void hide() {
		gameObject.SetActive(false);
	}

	#endregion
}
