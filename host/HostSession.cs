// Part of the host, a stand-in that plays Unity's part for the game (scenes, frames, input); not the game's code.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

// Plays Unity's part: loads the scenes, runs frames at 1/30 s and turns typed commands into input.
public class HostSession
{
	/// <summary>
	/// One frame is 1/30 s, so waiting one second runs 30 frames.
	/// </summary>
	public const float Dt = 1f / 30;

	public HostSession()
	{
		// Both scene builders are registered by name before Menus loads, so later loads of "Game"
		// find their builder.
		EngineLoop.RegisterScene("Menus", MenusScene.Build);
		EngineLoop.RegisterScene("Game", GameScene.Build);
		EngineLoop.LoadScene("Menus");
	}

	public bool ended { get { return EngineLoop.quitRequested; } }

	public void Frames(int n)
	{
		// Stops early once quit is requested, so a frame count may run short.
		for (int i = 0; i < n && !ended; i++) EngineLoop.Frame(Dt);
	}

	public static GameObject Find(string name)
	{
		// Matches the exact name on active objects only and returns the first in the loop's object
		// order, or null when none matches.
		return EngineLoop.objects.FirstOrDefault(o => o != null && o.name == name && o.activeInHierarchy);
	}

	public string Run(string line)
	{
		// A null separator splits on whitespace, with empty entries dropped. Blank lines and lines
		// starting with # do nothing.
		string[] a = line.Trim().Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0 || a[0].StartsWith("#")) return "";
		string arg = a.Length > 1 ? a[1] : "";
		switch (a[0])
		{
			// Seconds are read in invariant culture and rounded to whole frames: 0.5 runs 15
			// frames, 0.02 rounds 0.6 up to 1.
			case "wait": Frames(Mathf.RoundToInt(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture) / Dt)); return "";
			case "tap": return Tap(arg);
			case "drag": return a.Length > 2 ? Drag(arg, a[2]) : "usage: drag NAME TARGET";
			case "key":
				// Only escape is supported. One frame runs so the game sees the press.
				if (arg != "escape") return "unknown key " + arg;
				EngineLoop.PressKey(KeyCode.Escape);
				Frames(1);
				return "";
			// Going to the background runs no frame; coming back runs one so the resume is
			// handled.
			case "background": EngineLoop.ApplicationPause(true); return "";
			case "foreground": EngineLoop.ApplicationPause(false); Frames(1); return "";
			case "ads":
				// "none" leaves no video ready. "skip" and "fail" pick those results; any other
				// argument, empty included, means ready and Finished.
				VideoReward.ready = arg != "none";
				VideoReward.answer = arg == "skip" ? ShowResult.Skipped : arg == "fail" ? ShowResult.Failed : ShowResult.Finished;
				return "";
			case "screen": return Screen();
		}
		return "unknown command " + a[0];
	}

	string Tap(string name)
	{
		return Press(name, name, 0);
	}

	string Drag(string name, string target)
	{
		return Press(name, target, 6);
	}

	// Presses on NAME, moves the pointer to TARGET over the given frames and releases there.
	string Press(string name, string target, int moves)
	{
		// Both objects must be active, and the press is refused before any input when a popup
		// covers it. A tap runs 2 frames and a drag 8: down, the moves, then release.
		GameObject go = Find(name), to = Find(target);
		if (go == null || to == null) return "no active object " + (go == null ? name : target);
		if (Covered(go)) return name + " is behind a popup";
		Vector3 from = ScreenPos(go), end = ScreenPos(to);
		EngineLoop.SetPointer(from, true);
		EngineLoop.PointerDown(go);
		bool mouse = Clickable(go);
		if (mouse) EngineLoop.MouseDown(go);
		Frames(1);
		for (int i = 1; i <= moves; i++)
		{
			// The pointer moves in equal steps: step 3 of 6 is halfway. With zero moves the loop
			// never runs.
			EngineLoop.SetPointer(from + (end - from) * ((float)i / moves), true);
			Frames(1);
		}
		EngineLoop.SetPointer(end, false);
		// The release goes to the pressed object, not the target, while the pointer ends over the
		// target.
		EngineLoop.PointerUp(go);
		if (mouse) EngineLoop.MouseUp(go);
		Frames(1);
		return "";
	}

	// An open popup's full-screen background takes the touches meant for anything but its buttons.
	static bool Covered(GameObject go)
	{
		// While any popup is open, everything except the open popups and their buttons counts as
		// covered. With two popups open, the buttons of either stay reachable.
		var open = EngineLoop.objects.Where(o => o != null && o.activeInHierarchy).Select(o => o.GetComponent<PopupPanel>()).Where(p => p != null).ToList();
		return open.Count > 0 && !open.Any(p => p.gameObject == go || p.buttons.Any(b => b.gameObject == go));
	}

	// Unity sends OnMouseDown only through an enabled collider.
	static bool Clickable(GameObject go)
	{
		// A disabled collider, like the shelves before a day starts, gets pointer events but no
		// mouse events.
		BoxCollider2D c = go.GetComponent<BoxCollider2D>();
		return c != null && c.enabled;
	}

	// World to screen through the orthographic camera's own ScreenToWorldPoint (a linear map).
	static Vector3 ScreenPos(GameObject go)
	{
		Vector3 w = go.transform.position;
		BoxCollider2D c = go.GetComponent<BoxCollider2D>();
		if (c != null) w += (Vector3)(Vector2)c.offset;
		Camera cam = CameraUI.camera;
		// o is the world point of screen (0, 0) and u of screen (1, 1), so dividing offsets
		// inverts the linear map. If o.x is -400 and u.x is -399, world x 0 gives screen x 400.
		Vector3 o = cam.ScreenToWorldPoint(Vector3.zero), u = cam.ScreenToWorldPoint(new Vector3(1, 1, 0));
		return new Vector3((w.x - o.x) / (u.x - o.x), (w.y - o.y) / (u.y - o.y), 0);
	}

	static bool Shown(Component c) { return c != null && c.gameObject.activeInHierarchy; }

	public string Screen()
	{
		// Stages and popups are listed first, then each object's buttons, stars, shop items,
		// arrows, images and texts. Gameplay lines come only while GameUI is active.
		StringBuilder sb = new StringBuilder();
		var all = EngineLoop.objects.Where(o => o != null && o.activeInHierarchy).ToList();
		// The play area shows only while GameUI does; the other stages cover it.
		bool game = all.Any(x => x.GetComponent<GameUI>() != null);
		foreach (GameObject o in all)
		{
			foreach (GameStage s in o.GetComponents<GameStage>()) sb.AppendLine("stage " + s.GetType().Name);
			foreach (PopupPanel p in o.GetComponents<PopupPanel>())
				sb.AppendLine("popup " + p.GetType().Name + " " + o.name + (p is Ask4RatePopup r ? (r.selected ? " [x]" : " [ ]") + " don't ask again" : ""));
		}
		// Button labels are collected so their text shows on the button line and not again as
		// plain text.
		var labels = new HashSet<GameObject>(all.Select(o => o.GetComponent<MenuButton2D>()).Where(b => b != null && b.label != null).Select(b => b.label.gameObject));
		foreach (GameObject o in all)
		{
			MenuButton2D b = o.GetComponent<MenuButton2D>();
			if (b != null)
			{
				sb.AppendLine("button " + o.name + (b.label != null && b.label.text != "" ? " \"" + b.label.text + "\"" : "") + (b.activated ? " active" : " inactive") + (Covered(o) ? " covered" : ""));
				continue;
			}
			GoodJobStars st = o.GetComponent<GoodJobStars>();
			// A star counts as shown once its x scale passes 0.5.
			if (st != null) sb.AppendLine("stars " + st.stars.Count(x => x.transform.localScale.x > 0.5f) + "/" + st.stars.Length);
			ShopItem si = o.GetComponent<ShopItem>();
			if (si != null)
				sb.AppendLine("item " + o.name + (si.lockIcon.gameObject.activeSelf ? " locked" : " level " + Mathf.RoundToInt(si.levelBar.fillAmount * 4)) + (si.button.interactable ? " active" : " inactive") + (Covered(o) ? " covered" : ""));
			if (o.GetComponent<TutoArrow>() != null)
				sb.AppendLine("arrow pointing at " + all.Where(x => x.GetComponent<Button>() != null || game && x.GetComponent<BoxCollider2D>() != null)
					.OrderBy(x => Vector2.Distance(x.transform.position, o.transform.position)).First().name);
			Image im = o.GetComponent<Image>();
			if (im != null && im.sprite != null && im.sprite.name != null) sb.AppendLine("image " + o.name + ": " + im.sprite.name);
			Text t = o.GetComponent<Text>();
			if (t != null && !string.IsNullOrEmpty(t.text) && !labels.Contains(o))
				sb.AppendLine("text " + o.name + ": " + t.text);
		}
		// Lists shelves whose lock icon is inactive, by item type.
		if (game) sb.AppendLine("shelves: " + string.Join(" ", all.Select(x => x.GetComponent<BaseItem>()).Where(x => x != null && !x.lockIcon.activeSelf).Select(x => x.type)));
		foreach (GameObject o in game ? all : new List<GameObject>())
		{
			Buddy bu = o.GetComponent<Buddy>();
			if (bu != null) sb.AppendLine("customer " + o.name + (bu.isMovingIn() ? " walking in" : ""));
			Order order = o.GetComponent<Order>();
			if (order != null && order.visible)
				sb.AppendLine("order " + o.name + " " + new[] { "fixed", "free", "constrained" }[order.type] + ": " + Types(order.type == Order.ORDER_FREE ? null : order.types));
			CraftingCake cake = o.GetComponent<CraftingCake>();
			if (cake != null) sb.AppendLine("cake: " + Types(cake.types));
			ShowCase sc = o.GetComponent<ShowCase>();
			if (sc != null) sb.AppendLine("showcase " + o.name + ": " + Types(sc.cupcake.types));
		}
		return sb.ToString().TrimEnd();
	}

	static string Types(List<Item.Type> t)
	{
		// Null prints "any" and an empty list "empty"; otherwise the type names are joined by
		// spaces.
		return t == null ? "any" : t.Count == 0 ? "empty" : string.Join(" ", t);
	}
}
