// Plain stand-in of Unity's API: objects, components, GameObject, Transform, attributes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideInInspector = 2 }

	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }
		public HideFlags hideFlags { get; set; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object x ? this == x : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static T Instantiate<T>(T original) where T : Object { return (T)EngineLoop.Clone(original); }
		public static void Destroy(Object obj) { EngineLoop.toDestroy.Add(obj); }
		public static void DestroyImmediate(Object obj) { EngineLoop.DestroyNow(obj); }
		/// <summary>
		/// Unity keeps only root objects across loads and warns for a child. This stub instead
		/// walks up and marks the root of the hierarchy persistent.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			var t = (target as GameObject)?.transform ?? ((Component)target).transform;
			while (t.parentT != null) t = t.parentT;
			t.gameObject.persistent = true;
		}
		public static Object FindObjectOfType(Type type)
		{
			foreach (var g in EngineLoop.all)
				if (g.activeInHierarchy) foreach (var c in g.components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, live, started;
		public GameObject gameObject { get { return go; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public Transform transform { get { return go.transform; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
	}

	/// <summary>
	/// Unlike Unity, changing enabled here runs no OnEnable or OnDisable.
	/// </summary>
	public class Behaviour : Component { public bool enabled { get; set; } = true; }
	public class MonoBehaviour : Behaviour { }

	public sealed class GameObject : Object
	{
		static int count;
		internal readonly int serial = ++count;
		internal readonly List<Component> components = new List<Component>();
		internal bool persistent;
		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy { get { return activeSelf && (transform.parentT == null || transform.parentT.go.activeInHierarchy); } }

		internal GameObject(string name, bool bare) { this.name = name; EngineLoop.all.Add(this); }
		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
			foreach (var t in components) Add(t);
		}

		internal void SetActiveRaw(bool value) { activeSelf = value; }
		internal void Attach(Component c) { c.go = this; components.Add(c); }

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			bool was = activeInHierarchy;
			activeSelf = value;
			if (!was && activeInHierarchy) EngineLoop.Wake(this);
			else if (was && !value) EngineLoop.Sleep(this);
		}

		public T GetComponent<T>() { foreach (var c in components) if (c is T t) return t; return default(T); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default(T);
			foreach (var c in components) if (c is T t) return t;
			foreach (var ch in transform.children) { var r = ch.go.GetComponentInChildren<T>(); if (r != null) return r; }
			return default(T);
		}
		public T AddComponent<T>() where T : Component { return (T)Add(typeof(T)); }

		/// <summary>
		/// DisallowMultipleComponent is not checked here, so duplicates are added where Unity would
		/// refuse them.
		/// </summary>
		internal Component Add(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == typeof(RectTransform) && !(transform is RectTransform)) transform.Become(new RectTransform());
				return transform;
			}
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in r.types) if (!components.Any(t.IsInstanceOfType)) Add(t);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (!EngineLoop.building && activeInHierarchy) EngineLoop.WakeComponent(c);
			return c;
		}
	}

	public class Transform : Component
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		internal Transform() { }
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		internal Quaternion rotation { get { return parentT == null ? localRotation : parentT.rotation * localRotation; } }
		internal Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }
		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.position + parentT.rotation * Vector3.Scale(parentT.lossyScale, localPosition); }
			set { localPosition = parentT == null ? value : Vector3.Scale(Inv(parentT.lossyScale), Quaternion.Inverse(parentT.rotation) * (value - parentT.position)); }
		}
		static Vector3 Inv(Vector3 s) { return new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z); }

		public void SetParent(Transform parent)
		{
			bool was = go.activeInHierarchy;
			Vector3 p = position, s = lossyScale; Quaternion r = rotation;
			parentT?.children.Remove(this);
			parentT = parent;
			parent?.children.Add(this);
			localRotation = parent == null ? r : Quaternion.Inverse(parent.rotation) * r;
			localScale = parent == null ? s : Vector3.Scale(s, Inv(parent.lossyScale));
			position = p;
			if (!was && go.activeInHierarchy) EngineLoop.Wake(go);
			else if (was && !go.activeInHierarchy) EngineLoop.Sleep(go);
		}

		internal void Become(Transform t)
		{
			t.localPosition = localPosition; t.localScale = localScale; t.localRotation = localRotation;
			t.parentT = parentT; t.children = children;
			foreach (var c in children) c.parentT = t;
			if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = t;
			t.go = go; go.components[0] = t; destroyed = true;
		}
	}

	public class RectTransform : Transform
	{
		/// <summary>
		/// Unlike Unity, this is plain localPosition, with no offset from anchors.
		/// </summary>
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
		public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
		/// <summary>
		/// This always centres the rect on the pivot and ignores anchors, where Unity derives it
		/// from pivot and anchors.
		/// </summary>
		public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type[] types;
		public RequireComponent(Type type) { types = new[] { type }; }
		public RequireComponent(Type type, Type type2) { types = new[] { type, type2 }; }
	}
	public sealed class DisallowMultipleComponent : Attribute { }
	public sealed class ExecuteInEditMode : Attribute { }
	public sealed class HideInInspector : Attribute { }
	public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}
