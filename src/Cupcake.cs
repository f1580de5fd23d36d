/*
 * Builds a layered cupcake as child GameObjects and keeps a parallel list of item types. addItem
 * routes each type by its rank to a layer method. Each layer method instantiates a prefab from
 * ItemsManager at the running stack height _h with its own depth offset. It then grows the
 * BoxCollider2D so it spans from the bottom of the base to the top of the newest sprite. clear
 * destroys the children and collapses and disables the collider. setItems rebuilds a whole stack
 * from a type list without validation, and the static helpers compare type lists.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(BoxCollider2D))]
public class Cupcake : MonoBehaviour {
	
	public const int ITEMS_ZDECAL = 10;
	public const int BASE_H = 32;


	public bool alwaysInFront = false;

	/// <summary>
	/// Counts types, not GameObjects: a base adds two objects to items but only one type.
	/// </summary>
	public int length {
		get{ return types.Count; }
	}
	public float height {
		get{ return _collider.size.y; }
	}
	public Item.Type lastItem {
		get { 
			if(types.Count==0)
				return Item.Type.None;
			return types[types.Count-1];
		}
	}
	/// <summary>
	/// World-space box built from the transform position plus the collider offset, with the
	/// collider's unscaled size; the cached _rect is overwritten on each read.
	/// </summary>
	public Rect rect {
		get {
			_rect.size = _collider.size;
			_rect.center = (Vector2)transform.position + _collider.offset;
			return _rect;
		}
	}
	public float y {
		get{ return transform.localPosition.y; }
		set{ 
			Vector3 v = transform.localPosition;
			v.y = value;
			transform.localPosition = v;
		}
	}

	public List<GameObject> items = new List<GameObject>();
	public List<Item.Type> types = new List<Item.Type>();

	/// <summary>
	/// Vertical position where the next layer starts; it is reset to BASE_H by clear.
	/// </summary>
	float _h = BASE_H;
	/// <summary>
	/// Local y of the collider's bottom edge, fixed when the base is added and used by addHeight.
	/// </summary>
	private float _baseColl;
	protected BoxCollider2D _collider;
	private Rect _rect;




	#region [ MonoBehaviour functions ]

	public virtual void Awake() {
		if(_collider==null)
			_collider = GetComponent<BoxCollider2D>();
	}


	#endregion




	#region [ add / set ]

	/// <summary>
	/// After this the collider is disabled with height 1, so activate must be called before it can
	/// be hit again.
	/// </summary>
	public virtual void clear() {
		for(int i=0; i<items.Count; i++) {
			if(items[i]==null) continue;
			Destroy(items[i].gameObject);
		}
		items.Clear();
		types.Clear();
		_h = BASE_H;
		_collider.size = new Vector2(_collider.size.x, 1);
		_collider.offset = Vector2.zero;
		_collider.enabled = false;
	}

	public virtual bool addItem(Item.Type type, bool constructMode=false) {

		// constructMode skips CraftingManager validation; setItems uses it to rebuild stacks that
		// are already valid.
		if(!constructMode && !CraftingManager.validateItemAdd(type, this))
			return false;

		// A type whose rank matches no case adds nothing, yet true is still returned.
		switch(Item.getRank(type)) {
			case Item.Rank.Bases: addBase(type); break;
			case Item.Rank.Cakes: addCake(type); break;
			case Item.Rank.Frostings: addFrosting(type); break;
			case Item.Rank.Creams: addCream(type); break;
			case Item.Rank.Flakes: addFlakes(type); break;
			case Item.Rank.Toppings: addTopping(type); break;
		}
		return true;
	}

	/// <summary>
	/// Returns false and changes nothing when the list already matches in order; otherwise the
	/// stack is rebuilt from scratch.
	/// </summary>
	public virtual bool setItems(List<Item.Type> types) {
		if(compareTypes(types, this.types))
			return false;
		clear();
		for(int i=0; i<types.Count; i++)
			addItem(types[i], true);
		return true;
	}

	#endregion



	#region [ has ]

	public bool isEmpty() {
		return (types.Count==0);
	}

	public bool contains(Item.Type type) {
		return types.Contains(type);
	}

	public bool contains(Item.Rank rank) {
		for(int i=0; i<types.Count; i++) {
			Item.Rank r = Item.getRank(types[i]);
			if(rank==r) return true;
		}
		return false;
	}

	#endregion



	#region [ movement / position ]

	/// <summary>
	/// Places the stack so its middle sits around BASE_H or 0, scaled by localScale.y. For example,
	/// height 100 at scale 1 with fromBase gives y = 32 - 50 = -18.
	/// </summary>
	public void center(bool fromBase=true) {
		Vector3 v = transform.localPosition;
		v.y = fromBase ? BASE_H : 0;
		v.y -= height/2f;
		v.y *= transform.localScale.y;
		transform.localPosition = v;
	}

	#endregion



	#region [ tools ]


	void addBase(Item.Type type) {

		int index = 0;

		// add base
		GameObject go = Instantiate(ItemsManager.Instance.items[(int)type].gameObject);
		go.transform.SetParent(transform);
		go.transform.localScale = Vector3.one;
		// Item.heights is read in pairs per rank: the even index advances _h, and the next odd
		// index offsets the placed object.
		go.transform.localPosition = new Vector3(0,_h,0);
		items.Add(go);

		if(alwaysInFront)
			go.GetComponent<Item>().setInFront();


		// add base cream
		go = Instantiate(ItemsManager.Instance.items[(int)type+18].gameObject);
		go.transform.SetParent(transform);
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = new Vector3(0,_h+Item.heights[index+1],-20);
		items.Add(go);

		if(alwaysInFront)
			go.GetComponent<Item>().setInFront();

		
		_h += Item.heights[index];
		types.Add(type);

		// Gets the collider even if Awake has not run yet.
		if(_collider==null)
			Awake();
		
		// The collider is first sized from the base's second object; later layers only extend it
		// through addHeight.
		initCollider(go.transform.localPosition.y, go.GetComponentInChildren<SpriteUI>().height);
	}

	void addCake(Item.Type type) {

		int index = 2;

		GameObject go = Instantiate(ItemsManager.Instance.items[(int)type].gameObject);
		go.transform.SetParent(transform);
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = new Vector3(0,_h+Item.heights[index+1],-10);
		items.Add(go);

		if(alwaysInFront)
			go.GetComponent<Item>().setInFront();


		_h += Item.heights[index];
		types.Add(type);

		addHeight(go);
	}

	void addFrosting(Item.Type type) {

		int index = 4;

		GameObject go = Instantiate(ItemsManager.Instance.items[(int)type].gameObject);
		go.transform.SetParent(transform);
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = new Vector3(0,_h+Item.heights[index+1],-30);
		items.Add(go);

		if(alwaysInFront)
			go.GetComponent<Item>().setInFront();

		types.Add(type);


		_h += Item.heights[index];

		addHeight(go);
	}

	void addCream(Item.Type type) {

		int index = 6;

		GameObject go = Instantiate(ItemsManager.Instance.items[(int)type].gameObject);
		go.transform.SetParent(transform);
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = new Vector3(0,_h+Item.heights[index+1],-40);
		items.Add(go);

		if(alwaysInFront)
			go.GetComponent<Item>().setInFront();


		_h += Item.heights[index];
		types.Add(type);

		addHeight(go);
	}

	void addFlakes(Item.Type type) {

		int index = 8;

		// When cream is present, flakes sit 6 units lower and toppings sit 16 units higher.
		float yDecal = contains(Item.Rank.Creams) ? -6 : 0;

		GameObject go = Instantiate(ItemsManager.Instance.items[(int)type].gameObject);
		go.transform.SetParent(transform);
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = new Vector3(0,_h+Item.heights[index+1]+yDecal,-50);
		items.Add(go);

		if(alwaysInFront)
			go.GetComponent<Item>().setInFront();


		_h += Item.heights[index];
		// If a topping is already last, the flakes type goes before it so the topping stays last
		// in types, while items keeps the order in which objects were added.
		Item.Rank rank = Item.getRank(lastItem);
		if(rank==Item.Rank.Toppings) {
			types.Insert(types.Count-1, type);
		} else {
			types.Add(type);
		}
	}

	void addTopping(Item.Type type) {
		
		int index = ITEMS_ZDECAL;
		
		float yDecal = contains(Item.Rank.Creams) ? 16 : 0;

		GameObject go = Instantiate(ItemsManager.Instance.items[(int)type].gameObject);
		go.transform.SetParent(transform);
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = new Vector3(0,_h+Item.heights[index+1]+yDecal,-60);
		items.Add(go);

		if(alwaysInFront)
			go.GetComponent<Item>().setInFront();

		types.Add(type);

		addHeight(go);

	}



	/// <summary>
	/// Order-sensitive: [A,B] and [B,A] differ.
	/// </summary>
	public static bool compareTypes(List<Item.Type> types1, List<Item.Type> types2) {
		if(types1.Count != types2.Count) return false;
		for(int i=0; i<types1.Count; i++) {
			if(types1[i] != types2[i])
				return false;
		}
		return true;
	}

	/// <summary>
	/// Counts the entries of types2 that occur in types1 and compares the count with types1.Count.
	/// For example, types1 [A,B] and types2 [B,A,C] give 2 == 2, which is true.
	/// </summary>
	public static bool containsTypes(List<Item.Type> types1, List<Item.Type> types2) {
		int l = 0;
		foreach(Item.Type t in types2)
			if(types1.Contains(t)) l++;
		return (l==types1.Count);
	}

	void initCollider(float posY, float height) {
		_baseColl = posY - (height/2f);
		_collider.offset = new Vector2(0, posY);
		_collider.size = new Vector2(_collider.size.x, height);
	}

	/// <summary>
	/// Height runs from _baseColl to the top of the item's sprite, and the offset centers the box.
	/// For example, _baseColl 10, item y 50, sprite y 0 and sprite height 20 give height 50 and
	/// offset 35.
	/// </summary>
	protected virtual void addHeight(GameObject item) {
		SpriteUI s = item.GetComponentInChildren<SpriteUI>();
		float newheight= item.transform.localPosition.y - _baseColl + s.transform.localPosition.y + s.height/2f;
		_collider.offset = new Vector2(0, _baseColl + newheight/2f);
		_collider.size = new Vector2(_collider.size.x, newheight);
	}



	#endregion




	#region [ activate / deactivate]

	public virtual void activate() {
		setActivated(true);
	}

	public virtual void deactivate() {
		setActivated(false);
	}

	public virtual void setActivated(bool active) {
		_collider.enabled = active;
	}


	#endregion
}
