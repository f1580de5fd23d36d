// Not part of Unity's API: the small loop the host drives (scenes, frames, input, messages) and the engine's inner rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		internal static string pendingLoad;
		internal static bool building;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		public static bool quitRequested;
		public static readonly List<string> log = new List<string>();
		public static IEnumerable<GameObject> objects { get { return all.ToArray(); } }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void LoadScene(string name)
		{
			pendingLoad = null;
			foreach (var g in all.ToArray()) if (g.transform.parentT == null && !g.persistent) DestroyNow(g);
			int first = all.Count;
			building = true;
			// A name never passed to RegisterScene throws KeyNotFoundException here, after the old
			// scene's roots are already destroyed; Unity logs an error and loads nothing.
			try { scenes[name](); } finally { building = false; }
			// every object active after the build wakes, even under a parent that hid itself in its Awake
			foreach (var g in all.Skip(first).Where(x => x.activeInHierarchy).ToArray())
				foreach (var c in g.components.ToArray()) { if (!g.activeSelf || g.destroyed) break; if (!c.destroyed) WakeComponent(c); }
		}

		public static void Frame(float dt)
		{
			Time.deltaTime = dt;
			var comps = all.SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();
			foreach (var c in comps) if (!c.started && Runs(c)) { c.started = true; Send(c, "Start"); }
			foreach (var c in comps) if (c.started && Runs(c)) Send(c, "Update");
			while (toDestroy.Count > 0) { var o = toDestroy[0]; toDestroy.RemoveAt(0); DestroyNow(o); }
			if (pendingLoad != null) LoadScene(pendingLoad);
			Input.pressed = false; Input.keysDown.Clear();
		}
		static bool Runs(MonoBehaviour c) { return !c.destroyed && c.awoken && c.enabled && c.go.activeInHierarchy; }

		public static void Reset()
		{
			foreach (var g in all) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
			all.Clear(); toDestroy.Clear();
			pendingLoad = null; building = false; quitRequested = false; log.Clear();
			Input.held = Input.pressed = false; Input.keysDown.Clear(); Input.mousePosition = Vector3.zero; Time.deltaTime = 0;
		}

		public static void SetPointer(Vector3 screenPos, bool held)
		{
			Input.mousePosition = screenPos;
			if (held && !Input.held) Input.pressed = true;
			Input.held = held;
		}
		public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }

		public static void PointerDown(GameObject go) { foreach (var h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(new PointerEventData()); }
		/// <summary>
		/// Raises the click handlers and the Button's onClick on every release, whether or not
		/// PointerDown reached this object; in Unity a click needs press and release on the same
		/// object.
		/// </summary>
		public static void PointerUp(GameObject go)
		{
			foreach (var h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(new PointerEventData());
			foreach (var h in go.GetComponents<IPointerClickHandler>()) h.OnPointerClick(new PointerEventData());
			var b = go.GetComponent<Button>();
			if (b != null && b.interactable) b.onClick.Invoke();
		}
		public static void MouseDown(GameObject go) { foreach (var c in go.GetComponents<MonoBehaviour>()) Send(c, "OnMouseDown"); }
		public static void MouseUp(GameObject go) { foreach (var c in go.GetComponents<MonoBehaviour>()) Send(c, "OnMouseUp"); }
		public static void ApplicationPause(bool paused)
		{
			foreach (var g in all.ToArray()) if (g.activeInHierarchy) foreach (var c in g.GetComponents<MonoBehaviour>()) if (c.awoken) Send(c, "OnApplicationPause", paused);
		}

		// messages: found by name through the class chain (private included), the most-derived one called once
		internal static void Send(Component c, string name, params object[] args)
		{
			var t = c.GetType();
			if (!messages.TryGetValue((t, name), out var m))
			{
				for (var b = t; m == null && b != typeof(MonoBehaviour) && b != null; b = b.BaseType)
					m = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
				messages[(t, name)] = m;
			}
			m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal static void WakeComponent(Component c)
		{
			if (!(c is MonoBehaviour mb)) return;
			if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
			if (!c.live && mb.enabled && c.go.activeInHierarchy && !c.destroyed) { c.live = true; Send(c, "OnEnable"); }
		}

		// a hierarchy wakes object by object in creation order (each object's components in order)
		internal static void Wake(GameObject g)
		{
			foreach (var o in Tree(g).OrderBy(x => x.serial).ToArray())
				foreach (var c in o.components.ToArray())
				{
					if (!o.activeInHierarchy) break;
					if (!c.destroyed) WakeComponent(c);
				}
		}
		static IEnumerable<GameObject> Tree(GameObject g) { return new[] { g }.Concat(g.transform.children.ToArray().SelectMany(t => Tree(t.go))); }

		/// <summary>
		/// Only marks the hierarchy's components not live and sends no OnDisable; Unity calls
		/// OnDisable on each enabled script when its object goes inactive.
		/// </summary>
		internal static void Sleep(GameObject g)
		{
			foreach (var c in g.components) c.live = false;
			foreach (var t in g.transform.children) Sleep(t.go);
		}

		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			if (o is Component c)
			{
				if (c is Transform) { DestroyNow(c.go); return; }
				c.go.components.Remove(c); Kill(c);
				return;
			}
			var g = o as GameObject;
			if (g == null) { o.destroyed = true; return; }
			g.transform.parentT?.children.Remove(g.transform);
			Kill(g);
		}
		/// <summary>
		/// Sends OnDestroy alone; Unity calls OnDisable before OnDestroy on each enabled script.
		/// </summary>
		static void Kill(Object o)
		{
			o.destroyed = true;
			if (o is Component c) { if (c.awoken) Send(c, "OnDestroy"); return; }
			var g = (GameObject)o;
			all.Remove(g);
			foreach (var t in g.transform.children.ToArray()) Kill(t.go);
			foreach (var x in g.components) if (x.awoken) Send(x, "OnDestroy");
			foreach (var x in g.components) x.destroyed = true;
		}

		// Instantiate: deep clone of the hierarchy, fields copied with references inside the clone remapped, woken at once
		internal static Object Clone(Object original)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var root = original as GameObject ?? ((Component)original).go;
			var rootClone = CloneTree(root, map);
			rootClone.name = root.name + "(Clone)";
			foreach (var p in map.ToArray()) if (p.Key is Component) CopyFields(p.Key, p.Value, typeof(Component), map);
			rootClone.transform.parentT = null;
			if (!building && rootClone.activeSelf) Wake(rootClone);
			return (Object)map[original];
		}
		static GameObject CloneTree(GameObject root, Dictionary<object, object> map)
		{
			foreach (var g in Tree(root).OrderBy(x => x.serial).ToArray())
			{
				var n = new GameObject(g.name, true);
				n.SetActiveRaw(g.activeSelf);
				map[g] = n;
				foreach (var c in g.components)
				{
					var k = (Component)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(c.GetType());
					n.Attach(k); map[c] = k;
				}
			}
			return (GameObject)map[root];
		}
		/// <summary>
		/// Copies every field but delegates, private ones included, so a clone keeps runtime state
		/// that Unity's Instantiate, copying serialized fields only, leaves at its initial values;
		/// objects other than arrays, List&lt;T&gt; and [Serializable] classes, such as
		/// dictionaries, stay shared with the original.
		/// </summary>
		static void CopyFields(object src, object dst, Type stop, Dictionary<object, object> map)
		{
			for (var t = src.GetType(); t != stop; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(dst, Remap(f.GetValue(src), map));
		}
		// references into the clone are remapped; arrays, lists and [Serializable] plain objects are copied; runtime listeners are not
		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v is Events.UnityEvent) return Activator.CreateInstance(v.GetType());
			if (v is Object o) return map.TryGetValue(o, out var r) ? r : v;
			if (v is Array a)
			{
				var b = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType) for (int i = 0; i < b.Length; i++) b.SetValue(Remap(b.GetValue(i), map), i);
				return b;
			}
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach (var x in l) n.Add(Remap(x, map));
				return n;
			}
			var st = v?.GetType();
			if (st != null && st.IsClass && st.Assembly != typeof(object).Assembly && st.IsDefined(typeof(SerializableAttribute), false))
			{
				var c = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(st);
				CopyFields(v, c, typeof(object), map);
				return c;
			}
			return v;
		}
	}
}
