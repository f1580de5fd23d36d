// Part of the host, a stand-in that plays Unity's part for the game (scenes, frames, input); not the game's code.
using UnityEngine;
using UnityEngine.UI;

// Small helpers the scene builders use to create objects as the Unity editor would hold them.
public static class Build
{
	/// <summary>
	/// Creates a bare GameObject. It is reparented only when a parent is given, so a null parent
	/// leaves it at the scene root.
	/// </summary>
	public static GameObject Go(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent);
		return go;
	}

	/// <summary>
	/// Same as Go, except the object gets a RectTransform at creation, which uGUI components such
	/// as Image, Button and Text sit on.
	/// </summary>
	public static GameObject Ui(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		if (parent != null) go.transform.SetParent(parent);
		return go;
	}

	/// <summary>
	/// The ui flag picks the maker: true (the default) gives a RectTransform object for uGUI parts,
	/// false gives a plain object for world parts such as managers and colliders. The component is
	/// added last and returned, so callers reach the object through it.
	/// </summary>
	public static T Add<T>(string name, Transform parent = null, bool ui = true) where T : Component
	{
		return (ui ? Ui(name, parent) : Go(name, parent)).AddComponent<T>();
	}

	public static Texture2D Texture(int w = 64, int h = 64) { return new Texture2D(w, h); }

	/// <summary>
	/// The texture takes the truncated integer size, the rect covers it from the corner, the pivot
	/// is centred, and pixels-per-unit is 1. A sprite's world size therefore equals w by h:
	/// Sprite(40, 60) spans 40 by 60 units, which is why collider sizes elsewhere use the same
	/// numbers.
	/// </summary>
	public static Sprite Sprite(float w = 100, float h = 100)
	{
		return UnityEngine.Sprite.Create(Texture((int)w, (int)h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f), 1);
	}

	public static Sprite[] Sprites(int n)
	{
		// Each slot gets its own default 100 by 100 sprite, and n of 0 gives an empty array.
		Sprite[] s = new Sprite[n];
		for (int i = 0; i < n; i++) s[i] = Sprite();
		return s;
	}

	// Pictures a player tells apart: screen shows their names.
	public static Sprite[] Named(params string[] names)
	{
		// Names pair with sprites by index, so the first name goes on the sprite a component
		// selects with index 0.
		Sprite[] s = Sprites(names.Length);
		for (int i = 0; i < s.Length; i++) s[i].name = names[i];
		return s;
	}

	public static RefAudioClip Clip(string name, float length = 0.5f)
	{
		// Default length is half a second; long music clips pass their own length.
		return new RefAudioClip { name = name, length = length };
	}

	public static Gradient Gradient(Color from, Color to)
	{
		// Two colour keys and two alpha keys at times 0 and 1. Alpha comes from each colour's own
		// a, so transparent black to 0.6-alpha black fades in.
		Gradient g = new Gradient();
		g.SetKeys(new[] { new GradientColorKey { color = from, time = 0 }, new GradientColorKey { color = to, time = 1 } },
			new[] { new GradientAlphaKey { alpha = from.a, time = 0 }, new GradientAlphaKey { alpha = to.a, time = 1 } });
		return g;
	}

	public static TweenGroup Group(string name, params TweenUI[] tweens)
	{
		// Pairs a name with tweens so a controller can hold several named animation sets.
		return new TweenGroup { name = name, tweens = tweens };
	}

	public static Text2D Label(string name, Transform parent, string text = "")
	{
		// Creates the Text2D object and sets the text on the Text beside it, so both components
		// share one object.
		Text2D t = Add<Text2D>(name, parent);
		t.GetComponent<Text>().text = text;
		return t;
	}

	/// Infrastructure both scenes hold: camera, toon fader, title bar, background, sound manager.
	public static void Common(bool titleBarHidden)
	{
		// The camera object comes first, then the toon fader and the title bar. The bar's two
		// sprites are SpriteUI children built through SpriteUi.
		Go("Camera").AddComponent<CameraUI>();
		Go("ToonFader").AddComponent<TextureUI>().gameObject.AddComponent<ToonFader>();
		TitleBar bar = Go("TitleBar").AddComponent<TitleBar>();
		bar.hideOnAwake = titleBarHidden;
		bar.frontBar = SpriteUi("FrontBar", bar.transform);
		bar.backBar = SpriteUi("BackBar", bar.transform);
		Background bg = Go("Background").AddComponent<Background>();
		bg.background = Add<TextureUI>("BackgroundColor", bg.transform, false);
		bg.foreground = Add<TextureScrollerUI>("Foreground", bg.transform, false).GetComponent<TextureUI>();
		// Three background presets are built, each white with a default texture, scale 1 and
		// scroll (1, 1).
		bg.datas = new BackgroundData[3];
		for (int i = 0; i < 3; i++)
			bg.datas[i] = new BackgroundData { color1 = Color.white, color2 = Color.white, texture = Texture(), scale = 1, scroll = Vector2.one };
		SoundManager sm = Go("SoundManager").AddComponent<SoundManager>();
		// Reflection fills every public RefAudioClip field of SoundManager with a clip named after
		// the field. Fields whose name starts with "music", and gameAmbiance, get 60 s; all others
		// get 0.5 s. Array fields are not of type RefAudioClip, so they are filled separately
		// below.
		foreach (var f in typeof(SoundManager).GetFields())
			if (f.FieldType == typeof(RefAudioClip))
				f.SetValue(sm, Clip(f.Name, f.Name.StartsWith("music") || f.Name == "gameAmbiance" ? 60f : 0.5f));
		sm.dropItems = Clips("dropItem", 6);
		sm.starSounds = Clips("star", 3);
		sm.timerSounds = Clips("timer", 3);
	}

	public static RefAudioClip[] Clips(string name, int n)
	{
		// Clip names are the prefix plus the index, so Clips("star", 3) gives star0, star1 and
		// star2, each 0.5 s long.
		RefAudioClip[] c = new RefAudioClip[n];
		for (int i = 0; i < n; i++) c[i] = Clip(name + i);
		return c;
	}

	public static SpriteUI SpriteUi(string name, Transform parent, float w = 100, float h = 100)
	{
		// The SpriteRenderer with its sized sprite is in place before SpriteUI is added to the
		// same object.
		GameObject go = Go(name, parent);
		go.AddComponent<SpriteRenderer>().sprite = Sprite(w, h);
		return go.AddComponent<SpriteUI>();
	}

	/// A uGUI button (Image, Button, SwapButton2D, a Text2D label child woken first, then what
	/// before adds) whose click calls owner.buttonsHandler; with no owner yet, Wire it later.
	public static T Button<T>(string name, MenuButton2D.Types type, GameStage owner, Transform parent, string labelRes = null, System.Action<GameObject> before = null) where T : MenuButton2D
	{
		// The label is created with no parent and before the button object, so in creation order
		// it comes first. Only afterwards is it moved under the button.
		Text2D label = Label(name + "Label", null);
		GameObject go = Ui(name, parent);
		label.transform.SetParent(go.transform);
		go.AddComponent<Image>().sprite = Sprite();
		go.AddComponent<Button>();
		SwapButton2D swap = go.AddComponent<SwapButton2D>();
		swap.background = go.GetComponent<Image>();
		// All three state sprites are the same sprite, so switching up, down or disabled changes
		// nothing visible.
		swap.backgroundUp = swap.backgroundDown = swap.backgroundDisabled = swap.background.sprite;
		swap.label = label.GetComponent<Text>();
		// The hook runs once Image, Button and SwapButton2D exist but before T is added, so it can
		// put on any component T needs to find.
		if (before != null) before(go);
		T b = go.AddComponent<T>();
		b.type = type;
		b.labelRes = labelRes;
		// Buttons built with a null owner stay unwired until Wire is called with the stage that
		// handles them.
		if (owner != null) Wire(owner, b);
		return b;
	}

	public static MenuButton2D Button(string name, MenuButton2D.Types type, GameStage owner, Transform parent, string labelRes = null)
	{
		return Button<MenuButton2D>(name, type, owner, parent, labelRes);
	}

	public static void Wire(GameStage owner, params MenuButton2D[] buttons)
	{
		foreach (MenuButton2D b in buttons)
		{
			// Each listener passes the clicked MenuButton2D itself to the owner's handler, which
			// tells the buttons apart by the object it receives.
			MenuButton2D x = b;
			x.GetComponent<Button>().onClick.AddListener(() => owner.buttonsHandler(x));
		}
	}
}
