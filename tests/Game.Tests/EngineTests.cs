using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EngineTests {

	static readonly List<string> calls = new List<string>();
	class Probe : MonoBehaviour {
		protected virtual void Awake() { calls.Add("Awake"); }
		void OnEnable() { calls.Add("OnEnable"); }
		void Start() { calls.Add("Start"); }
		void Update() { calls.Add("Update"); }
		void OnDestroy() { calls.Add("OnDestroy"); }
	}
	class Child : Probe { protected override void Awake() { calls.Add("ChildAwake"); } }
	class Hider : MonoBehaviour { void Awake() { calls.Add("Hide"); gameObject.SetActive(false); } }
	[System.Serializable] class Group { public Child[] c; }
	[RequireComponent(typeof(BoxCollider2D))]
	class Holder : MonoBehaviour {
		public Holder other; public Child child; public List<Child> list; public Group g; int n;
		public int N { get { return n; } set { n = value; } }
		void Awake() { calls.Add("HolderAwake:" + (GetComponent<BoxCollider2D>() != null)); }
	}
	class Keeper : MonoBehaviour { void Awake() { DontDestroyOnLoad(this); } }

	static void Fresh() { EngineLoop.Reset(); calls.Clear(); }

	[Fact]
	public void LifecycleRunsAwakeOnceThenStartBeforeUpdateAndDestroyIsDeferred() {
		Fresh();
		GameObject go = new GameObject();
		go.AddComponent<Probe>();
		Assert.Equal(new[] { "Awake", "OnEnable" }, calls);
		EngineLoop.Frame(1 / 30f);
		EngineLoop.Frame(1 / 30f);
		go.SetActive(false);
		EngineLoop.Frame(1 / 30f);
		go.SetActive(true);
		Object.Destroy(go);
		Assert.True(go != null);
		EngineLoop.Frame(1 / 30f);
		Assert.Equal(new[] { "Awake", "OnEnable", "Start", "Update", "Update", "OnEnable", "Update", "OnDestroy" }, calls);
		Assert.True(go == null);
		Assert.True(go.GetComponent<Probe>() == null);
	}

	[Fact]
	public void SceneObjectsAllWakeAtLoadButSetActiveFalseInAwakeDefersTheRestOfThatObject() {
		Fresh();
		EngineLoop.RegisterScene("S", () => {
			GameObject go = new GameObject("h");
			go.AddComponent<Hider>();
			go.AddComponent<Child>();
			GameObject c = new GameObject("c");
			c.transform.SetParent(go.transform);
			c.AddComponent<Probe>();
		});
		EngineLoop.LoadScene("S");
		EngineLoop.Frame(1 / 30f);
		Assert.Equal(new[] { "Hide", "Awake" }, calls);
		Assert.Null(Object.FindObjectOfType<Child>());
		Assert.Null(Object.FindObjectOfType(typeof(Probe)));
		GameObject h = System.Linq.Enumerable.First(EngineLoop.objects);
		h.SetActive(true);
		Assert.Equal(new[] { "Hide", "Awake", "ChildAwake", "OnEnable", "OnEnable" }, calls);
		Assert.Same(h.GetComponent<Child>(), Object.FindObjectOfType<Probe>());
	}

	[Fact]
	public void ActivatingOrCloningAHierarchyWakesItsObjectsInCreationOrder() {
		Fresh();
		GameObject holder = new GameObject("h");
		holder.SetActive(false);
		GameObject label = new GameObject("label");
		label.transform.SetParent(holder.transform);
		label.AddComponent<Probe>();
		GameObject button = new GameObject("button");
		button.transform.SetParent(holder.transform);
		button.AddComponent<Child>();
		label.transform.SetParent(button.transform);
		holder.SetActive(true);
		Object.Instantiate(button);
		Assert.Equal(new[] { "Awake", "OnEnable", "ChildAwake", "OnEnable", "Awake", "OnEnable", "ChildAwake", "OnEnable" }, calls);
	}

	[Fact]
	public void InstantiateClonesFieldsAndChildrenRemapsInnerReferencesAndWakesAtOnce() {
		Fresh();
		GameObject outside = new GameObject("out");
		GameObject prefab = new GameObject("p");
		prefab.SetActive(false);
		Holder h = prefab.AddComponent<Holder>();
		GameObject c = new GameObject("c");
		c.transform.SetParent(prefab.transform);
		c.transform.localPosition = new Vector3(2, 0, 0);
		h.child = c.AddComponent<Child>();
		h.list = new List<Child> { h.child };
		h.g = new Group { c = new[] { h.child } };
		h.other = outside.AddComponent<Holder>();
		h.N = 7;
		prefab.SetActive(true);
		calls.Clear();
		GameObject clone = Object.Instantiate(prefab);
		clone.transform.localPosition = new Vector3(10, 0, 0);
		clone.transform.localScale = new Vector3(2, 2, 1);
		Holder k = clone.GetComponent<Holder>();
		Assert.Equal(7, k.N);
		Assert.NotSame(h.child, k.child);
		Assert.Same(k.child, clone.GetComponentInChildren<Child>());
		Assert.Same(k.child, k.list[0]);
		Assert.Same(k.child, k.g.c[0]);
		Assert.Same(h.other, k.other);
		Assert.Same(h.child, h.g.c[0]);
		Assert.Equal(14f, k.child.transform.position.x);
		Assert.Equal(new[] { "HolderAwake:True", "ChildAwake", "OnEnable" }, calls);
		Assert.Equal("p(Clone)", clone.name);
	}

	[Fact]
	public void LoadLevelAfterTheFrameKeepsPersistentObjectsAndRebuildsTheScene() {
		Fresh();
		int builds = 0;
		EngineLoop.RegisterScene("Menus", () => { builds++; new GameObject("scene").AddComponent<Probe>(); });
		EngineLoop.LoadScene("Menus");
		Keeper keeper = new GameObject("keeper").AddComponent<Keeper>();
		Probe first = Object.FindObjectOfType<Probe>();
		Application.LoadLevel("Menus");
		Assert.Equal(1, builds);
		EngineLoop.Frame(1 / 30f);
		Assert.Equal(2, builds);
		Assert.True(first == null);
		Assert.True(keeper != null);
		Assert.True(Object.FindObjectOfType<Probe>() != null);
		Assert.Equal(new[] { "Awake", "OnEnable", "Start", "Update", "OnDestroy", "Awake", "OnEnable" }, calls);
	}

	[Fact]
	public void RaycastFindsTheLastEnabledColliderOnActiveObjectsInWorldSpace() {
		Fresh();
		GameObject parent = new GameObject("parent");
		parent.transform.localScale = new Vector3(2, 2, 1);
		BoxCollider2D a = new GameObject("a").AddComponent<BoxCollider2D>();
		BoxCollider2D b = new GameObject("b").AddComponent<BoxCollider2D>();
		a.transform.SetParent(parent.transform);
		b.transform.SetParent(parent.transform);
		a.transform.localPosition = b.transform.localPosition = new Vector3(5, 0, 0);
		a.transform.localScale = b.transform.localScale = Vector3.one;
		Assert.Same(b, Physics2D.Raycast(new Vector2(10.9f, 0.9f), Vector2.zero, Mathf.Infinity).collider);
		b.enabled = false;
		Assert.Same(a, Physics2D.Raycast(new Vector2(10.9f, 0.9f), Vector2.zero, Mathf.Infinity).collider);
		a.gameObject.SetActive(false);
		Assert.Null(Physics2D.Raycast(new Vector2(10.9f, 0.9f), Vector2.zero, Mathf.Infinity).collider);
	}

	[Fact]
	public void ButtonClickFiresOnlyWhileInteractable() {
		Fresh();
		int clicks = 0;
		Button b = new GameObject("b", typeof(RectTransform)).AddComponent<Button>();
		b.onClick.AddListener(() => clicks++);
		EngineLoop.PointerUp(b.gameObject);
		b.interactable = false;
		EngineLoop.PointerUp(b.gameObject);
		Assert.Equal(1, clicks);
	}

	[Fact]
	public void LerpClampsWithExactEndsAndRoundToIntRoundsHalfToEven() {
		Assert.Equal(0.6f, Mathf.Lerp(1, 0.6f, 1));
		Assert.Equal(1f, Mathf.Lerp(1, 0.6f, -0.4f));
		Assert.Equal(0f, Mathf.Lerp(10, 0, 2));
		Assert.Equal(150, Mathf.RoundToInt(150.5f));
		Assert.Equal(152, Mathf.RoundToInt(151.5f));
	}
}
