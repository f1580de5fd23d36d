// Part of the host, a stand-in that plays Unity's part for the game (scenes, frames, input); not the game's code.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using B = Build;

// The "Game" scene as the editor would hold it: every object, component and inspector value (JOBS.md §1, §3).
public static class GameScene
{
	/// <summary>
	/// Short aliases for the button types shared by several popups.
	/// </summary>
	static readonly MenuButton2D.Types T_Yes = MenuButton2D.Types.Yes, T_No = MenuButton2D.Types.No, T_Ok = MenuButton2D.Types.Ok;

	public static void Build()
	{
		// Common(true) hides the title bar in this scene. A second fader is added beside the toon
		// fader.
		B.Common(true);
		B.Go("Fader").AddComponent<TextureUI>().gameObject.AddComponent<Fader>();

		Transform root = B.Ui("Canvas").transform;
		GameUI game = B.Add<GameUI>("GameUI", root);
		// GameUI turns the title bar off, unlike the popup stages built below.
		game.titleBar = false;
		// The pause button is wired straight away because its owner, game, already exists. It sits
		// at (350, 210) and is the stage's only button.
		game.buttons = new[] { At(B.Button("Pause", MenuButton2D.Types.Pause, game, game.transform, "btn_pause").gameObject, 350, 210).GetComponent<MenuButton2D>() };
		Hud(game.transform);
		game.dayMessage = DayMsg(root);
		Pause(root);
		GoodJob(root);
		BadJob(root);
		EndGame(root);
		Shop(root);
		NewItem(root);

		// The gameplay managers are built after the UI stages. TutoManager comes last because it
		// needs the trash object, which is made right here.
		Buddies();
		Items();
		Orders();
		Crafting();
		ShowCases();
		Drag();
		Gains(root);
		TutoManager tuto = B.Add<TutoManager>("TutoManager", null, false);
		tuto.arrow = Arrow("TutoArrow", tuto.transform);
		tuto.trash = Trash().transform;
	}

	// ---- small makers

	static SpriteUI Spr(string name, Transform parent, float w, float h, float x = 0, float y = 0)
	{
		// A sized SpriteUI placed at a local position in one call.
		SpriteUI s = B.SpriteUi(name, parent, w, h);
		At(s.gameObject, x, y);
		return s;
	}

	static GameObject At(GameObject go, float x, float y)
	{
		// Only the local position is set, with z 0. The same object is returned so calls can
		// chain.
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static Text Txt(string name, Transform parent, string text = "")
	{
		// Returns the Text component rather than the Text2D wrapper, since stages reference Text
		// fields.
		return B.Label(name, parent, text).GetComponent<Text>();
	}

	static Image Img(string name, Transform parent)
	{
		// Every image gets a fresh default sprite, so sprite names stay null unless Named sprites
		// are assigned.
		Image i = B.Add<Image>(name, parent);
		i.sprite = B.Sprite();
		return i;
	}

	static void Box(GameObject go, float w, float h)
	{
		// Sprites use one pixel per unit, so collider sizes in the same numbers match the
		// pictures.
		go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
	}

	static TweenScaleUI Pop(GameObject go, float duration = 0.4f)
	{
		TweenScaleUI t = go.AddComponent<TweenScaleUI>();
		// Scales from 0 on both axes, so the object pops into view. The end scale is left at the
		// tween's default.
		t.xFrom = t.yFrom = 0;
		t.duration = duration;
		return t;
	}

	static TweenColorUI ColorTween(GameObject go, Color from, Color to)
	{
		TweenColorUI t = go.AddComponent<TweenColorUI>();
		t.colorGradient = B.Gradient(from, to);
		t.duration = 0.4f;
		return t;
	}

	static MenuButton2D Btn(string name, MenuButton2D.Types type, Transform parent, string res, float x = 0, float y = 0)
	{
		// Built with no owner: the caller passes it to Stage or Wire once the handling stage
		// exists.
		MenuButton2D b = B.Button(name, type, null, parent, res);
		At(b.gameObject, x, y);
		return b;
	}

	// Objects wake in creation order, and a stage or popup hiding in its Awake must find its parts
	// awake: parts go under a content object made first, and the owner is made last and adopts it.
	static Transform Content(string name)
	{
		// A free-standing RectTransform object with no parent until Stage or Popup adopts it.
		return B.Ui(name).transform;
	}

	static T Stage<T>(string name, Transform content, Transform root, params MenuButton2D[] buttons) where T : GameStage
	{
		// The stage object is created after everything under content, then adopts that content, so
		// its parts already exist when it wakes. hideOnAwake makes it start hidden, and its
		// buttons call this stage's buttonsHandler.
		T s = B.Add<T>(name, root);
		s.hideOnAwake = true;
		content.SetParent(s.transform);
		s.buttons = buttons;
		B.Wire(s, buttons);
		return s;
	}

	// The popup's buttons call owner.buttonsHandler; the owner wires them (B.Wire) once it exists.
	static T Popup<T>(string name, Transform parent, params (string name, MenuButton2D.Types type, string res)[] btns) where T : PopupPanel
	{
		Transform panel = Content(name + "Panel");
		TweenPositionUI pos = panel.gameObject.AddComponent<TweenPositionUI>();
		// The panel slides up from 480 units below its resting place in 0.3 s.
		pos.from = new Vector2(0, -480);
		pos.duration = 0.3f;
		MenuButton2D[] buttons = new MenuButton2D[btns.Length];
		for (int i = 0; i < btns.Length; i++)
			buttons[i] = Btn(btns[i].name, btns[i].type, panel, btns[i].res, (i - (btns.Length - 1) / 2f) * 160, -80);
		Text title = Txt(name + "Title", panel), label = Txt(name + "Label", panel);
		// Only the rate popup gets a check image; every other type gets null.
		GameObject check = typeof(T) == typeof(Ask4RatePopup) ? Img(name + "Check", panel).gameObject : null;
		// The popup object is made after the panel's contents and then adopts the panel. Its
		// full-screen Image fades from transparent black to 0.6-alpha black in 0.3 s.
		GameObject go = B.Ui(name, parent);
		Image bg = go.AddComponent<Image>();
		TweenColorUI fade = ColorTween(go, new Color(0, 0, 0, 0), new Color(0, 0, 0, 0.6f));
		fade.duration = 0.3f;
		T p = go.AddComponent<T>();
		panel.SetParent(go.transform);
		p.hideAtStart = true;
		p.background = bg;
		p.tweenColor = fade;
		p.buttons = buttons;
		// AdsPopup and Ask4RatePopup take different fields. Other PopupPanel types get only the
		// background, colour tween and buttons set above.
		if (p is AdsPopup a)
		{
			a.position = pos;
			a.title = title;
			a.label = label;
		}
		else if (p is Ask4RatePopup r)
		{
			r.position = pos;
			r.label = label;
			r.check = check;
		}
		return p;
	}

	static TutoArrow Arrow(string name, Transform parent)
	{
		GameObject go = B.Ui(name, parent);
		// A 40 by 60 arrow picture. The alpha tween added next is what TutoArrow fades it with.
		go.AddComponent<Image>().sprite = B.Sprite(40, 60);
		TutoArrow a = go.AddComponent<TutoArrow>();
		a.tweenAlpha = go.AddComponent<TweenAlphaUI>();
		return a;
	}

	static DayMessage DayMsg(Transform root)
	{
		GameObject go = B.Ui("DayMessage", root);
		// A CanvasGroup sits on the object beside the alpha tween. The message scales in over 0.5
		// s and fades out from alpha 1 to 0 over 0.5 s.
		go.AddComponent<CanvasGroup>();
		DayMessage d = go.AddComponent<DayMessage>();
		d.title = Txt("DayTitle", go.transform);
		d.goal = Txt("DayGoal", go.transform);
		d.tweenIn = Pop(go, 0.5f);
		TweenAlphaUI a = go.AddComponent<TweenAlphaUI>();
		a.from = 1; a.to = 0; a.duration = 0.5f;
		d.tweenOut = a;
		return d;
	}

	// ---- stages

	static void Pause(Transform root)
	{
		Transform t = Content("PauseContent");
		Text day = Txt("PauseDay", t);
		// The music and sound toggles have no label resource. Their icons are child images whose
		// sprites switch between the two named states.
		MenuButton2D music = Btn("PauseMusic", MenuButton2D.Types.Music, t, null, -60, 40), sound = Btn("PauseSound", MenuButton2D.Types.Sound, t, null, 60, 40);
		Image musicIcon = Img("PauseMusicIcon", music.transform), soundIcon = Img("PauseSoundIcon", sound.transform);
		// Stage button order is music, sound, continue, retry, home, stacked at y 40, -20, -80 and
		// -140.
		PauseUI p = Stage<PauseUI>("PauseUI", t, root, music, sound,
			Btn("PauseContinue", MenuButton2D.Types.Continue, t, "btn_continue", 0, -20),
			Btn("PauseRetry", MenuButton2D.Types.Retry, t, "btn_retry", 0, -80),
			Btn("PauseHome", MenuButton2D.Types.Home, t, "btn_home", 0, -140));
		p.dayLabel = day;
		p.musicIcon = musicIcon;
		p.soundIcon = soundIcon;
		// Index 0 is named "on" and index 1 "off", so the screen listing shows each toggle's state
		// by name.
		p.musicIcons = B.Named("music on", "music off");
		p.soundIcons = B.Named("sound on", "sound off");
	}

	static TweenScaleUI Pulse(MenuButton2D b)
	{
		TweenScaleUI t = b.gameObject.AddComponent<TweenScaleUI>();
		// Scales toward 1.1 on both axes over 0.5 s to draw the eye to the ads button.
		t.xTo = t.yTo = 1.1f;
		t.duration = 0.5f;
		return t;
	}

	static void GoodJob(Transform root)
	{
		Transform t = Content("GoodJobContent");
		string[] names = { "Subtitle", "Coins", "Tips", "Total", "Result", "Goal", "Score", "NextItem" };
		Text[] x = new Text[names.Length];
		// The eight labels keep this order, and the assignments below depend on it: x[0] is the
		// subtitle through x[7] the next item.
		for (int i = 0; i < names.Length; i++) x[i] = Txt("GoodJob" + names[i], t);
		Image resultIcon = Img("GoodJobResultIcon", t), scoreIcon = Img("GoodJobScoreIcon", t);
		GoodJobStars stars = B.Add<GoodJobStars>("GoodJobStars", t);
		stars.soundDelay = 0.3f;
		stars.stars = new TweenScaleUI[3];
		for (int i = 0; i < 3; i++)
		{
			// Stars sit at x -80, 0 and 80, y 60. Each pops in over 0.4 s with delays 0, 0.3 and
			// 0.6.
			stars.stars[i] = Pop(At(B.Ui("Star" + i, stars.transform), (i - 1) * 80, 60));
			stars.stars[i].gameObject.AddComponent<Image>().sprite = B.Sprite();
			stars.stars[i].delay = i * 0.3f;
			stars.stars[i].duration = 0.4f;
		}
		GameObject tw = B.Ui("GoodJobTweens", t);
		TweenFloat[] f = new TweenFloat[5];
		// Five TweenFloat components on one object. f[4], the gain tween, is the last added.
		for (int i = 0; i < 5; i++) f[i] = tw.AddComponent<TweenFloat>();
		MenuButton2D[] btns = {
			Btn("GoodJobContinue", MenuButton2D.Types.Continue, t, "btn_continue", 0, -120),
			Btn("GoodJobAds", MenuButton2D.Types.ContinueAds, t, "btn_double", 0, -180),
			Btn("GoodJobShop", MenuButton2D.Types.Shop, t, "btn_shop", -200, -120),
			Btn("GoodJobHome", MenuButton2D.Types.Home, t, "btn_home", 200, -120) };
		TweenPositionUI[] anims = new TweenPositionUI[4];
		for (int i = 0; i < 4; i++)
		{
			// Each button rises from 300 units below its place, staggered 0.1 s: Continue 0, Ads
			// 0.1, Shop 0.2, Home 0.3.
			TweenPositionUI p = anims[i] = btns[i].gameObject.AddComponent<TweenPositionUI>();
			p.to = btns[i].transform.localPosition;
			p.from = p.to + new Vector2(0, -300);
			p.delay = i * 0.1f;
			p.duration = 0.4f;
		}
		// [2] ends the sequence, so it is Home's (last to move): Shop and Ads are hidden on day 0.
		(anims[2], anims[3]) = (anims[3], anims[2]);
		// Only the ads button pulses. The shop's alert is a child image that pops in.
		TweenScaleUI popAds = Pulse(btns[1]), popShop = Pop(Img("GoodJobShopAlert", btns[2].transform).gameObject);
		TutoArrow arrow = Arrow("GoodJobArrow", t);
		At(arrow.gameObject, -200, -60);
		// Both popups sit inside the GoodJob content, so they show and hide with the stage. Their
		// buttons stay unwired until the stage exists.
		Ask4RatePopup rate = Popup<Ask4RatePopup>("RatePopup", t, ("RateYes", T_Yes, "btn_yes"), ("RateNo", T_No, "btn_no"), ("RateNoAsk", MenuButton2D.Types.NoAsk, "btn_noask"));
		AdsPopup ads = Popup<AdsPopup>("GoodJobAdsPopup", t, ("GoodJobAdsYes", MenuButton2D.Types.YesAds, "btn_yes"), ("GoodJobAdsNo", MenuButton2D.Types.NoAds, "btn_no"));
		AdsPopup fail = Popup<AdsPopup>("GoodJobFailPopup", t, ("GoodJobFailOk", T_Ok, "btn_ok"));
		// The failure popup's label is fixed here, while its title is left for the stage to fill.
		fail.label.text = "No video available";

		// The stage is made last and adopts t together with the popups built inside it.
		GoodJobUI g = Stage<GoodJobUI>("GoodJobUI", t, root, btns);
		g.background = Background.BGTypes.Home;
		g.subTitle = x[0]; g.coinCounter = x[1]; g.tipsCounter = x[2]; g.moneyCounter = x[3];
		g.resultCounter = x[4]; g.goalCounter = x[5]; g.scoreCounter = x[6]; g.nextItem = x[7];
		g.resultIcon = resultIcon;
		g.scoreIcon = scoreIcon;
		// Sprite names follow the goal kinds, matching the HUD goal icons.
		g.sprites = B.Named("coins", "customers", "satisfaction");
		g.stars = stars;
		// Gain's onChange writes every counter, so it updates after the others.
		g.waitTween = f[0]; g.diffTween = f[1]; g.tipsTween = f[2]; g.totalTween = f[3]; g.gainTween = f[4];
		g.buttonsAnim = anims;
		g.shopBtn = btns[2];
		g.popAdsBtn = popAds;
		g.popShopAlert = popShop;
		g.arrow = arrow;
		g.ask4Rate = rate;
		g.adsPopup = ads;
		g.adsFailPopup = fail;
		// Popup buttons route to the GoodJob stage's handler, not to the popup, so one handler
		// serves the stage and all three popups.
		B.Wire(g, rate.buttons);
		B.Wire(g, ads.buttons);
		B.Wire(g, fail.buttons);
	}

	static void BadJob(Transform root)
	{
		Transform t = Content("BadJobContent");
		Txt("BadJobTitle", t, "Bad job!");
		// Button order here is Retry, Home, Ads, Shop, so index 2 is the ads button and index 3
		// the shop.
		MenuButton2D[] btns = {
			Btn("BadJobRetry", MenuButton2D.Types.Retry, t, "btn_retry", 0, -60),
			Btn("BadJobHome", MenuButton2D.Types.Home, t, "btn_home", 200, -120),
			Btn("BadJobAds", MenuButton2D.Types.RetryAds, t, "btn_moretime", 0, -120),
			Btn("BadJobShop", MenuButton2D.Types.Shop, t, "btn_shop", -200, -120) };
		TweenScaleUI popAds = Pulse(btns[2]), popShop = Pop(Img("BadJobShopAlert", btns[3].transform).gameObject);
		// This ads popup uses plain Yes and No types, unlike the GoodJob popup's YesAds and NoAds,
		// so the stage's handler tells them apart by type.
		AdsPopup ads = Popup<AdsPopup>("BadJobAdsPopup", t, ("BadJobAdsYes", T_Yes, "btn_yes"), ("BadJobAdsNo", T_No, "btn_no"));
		AdsPopup fail = Popup<AdsPopup>("BadJobFailPopup", t, ("BadJobFailOk", T_Ok, "btn_ok"));
		fail.label.text = "No video available";
		BadJobUI b = Stage<BadJobUI>("BadJobUI", t, root, btns);
		b.background = Background.BGTypes.Settings;
		b.popAdsBtn = popAds;
		b.popShopAlert = popShop;
		b.popup = ads;
		b.failPopup = fail;
		B.Wire(b, ads.buttons);
		B.Wire(b, fail.buttons);
	}

	static void EndGame(Transform root)
	{
		Transform t = Content("EndGameContent");
		Txt("EndGameTitle", t, "You baked every day!");
		// One Home button is the whole stage.
		Stage<EndGameUI>("EndGameUI", t, root, Btn("EndGameHome", MenuButton2D.Types.Home, t, "btn_home", 0, -120));
	}

	static void Shop(Transform root)
	{
		Transform t = Content("ShopContent");
		MenuButton2D back = Btn("ShopBack", MenuButton2D.Types.Back, t, "btn_back", -340, 200);
		Text credit = Txt("ShopCredit", t, "0");
		ShopItems items = B.Add<ShopItems>("ShopItems", t);
		// One shop tile per item type, laid out in columns of three: x = -300 + (i / 3) * 120 and
		// y = 100 - (i % 3) * 120 with integer division. Type 4 lands at (-180, -20).
		items.items = new ShopItem[Item.TOTAL_ITEMS];
		for (int i = 0; i < Item.TOTAL_ITEMS; i++)
		{
			string n = "Shop" + (Item.Type)i;
			GameObject go = At(B.Ui(n, items.transform), -300 + i / 3 * 120, 100 - i % 3 * 120);
			go.AddComponent<Image>().sprite = B.Sprite();
			ShopItem it = items.items[i] = go.AddComponent<ShopItem>();
			it.item = (Item.Type)i;
			it.button = go.AddComponent<Button>();
			it.itemIcon = Img(n + "Icon", go.transform);
			it.Shadow = Img(n + "Shadow", go.transform);
			it.levelBar = Img(n + "Level", go.transform);
			it.priceLabel = Txt(n + "Price", go.transform);
			it.priceIcon = Img(n + "PriceIcon", go.transform);
			it.lockIcon = Img(n + "Lock", go.transform);
			it.sellLabel = Txt(n + "Sell", go.transform);
		}
		TutoArrow arrow = Arrow("ShopArrow", t);
		AdsPopup video = Popup<AdsPopup>("ShopVideoPopup", t, ("ShopVideoYes", T_Yes, "btn_yes"), ("ShopVideoNo", T_No, "btn_no"));
		AdsPopup money = Popup<AdsPopup>("ShopMoneyPopup", t, ("ShopMoneyOk", T_Ok, "btn_ok"));
		money.label.text = "Not enough money!";
		ShopUI s = Stage<ShopUI>("ShopUI", t, root, back);
		s.background = Background.BGTypes.Home;
		s.credit = credit;
		// The credit label counts toward new values with a 0.5 s float tween.
		s.tween = credit.gameObject.AddComponent<TweenFloat>();
		s.tween.duration = 0.5f;
		s.items = items;
		// Item tiles call itemHandler with their ShopItem, while only the back button goes through
		// buttonsHandler.
		foreach (ShopItem it in items.items)
		{
			ShopItem x = it;
			x.button.onClick.AddListener(() => s.itemHandler(x));
		}
		s.arrow = arrow;
		s.popup = video;
		s.moneyPopup = money;
		B.Wire(s, video.buttons);
		B.Wire(s, money.buttons);
	}

	static void NewItem(Transform root)
	{
		Transform t = Content("NewItemContent");
		Text label = Txt("NewItemLabel", t);
		Image icon = Img("NewItemIcon", t);
		NewItemUI n = Stage<NewItemUI>("NewItemUI", t, root, Btn("NewItemContinue", MenuButton2D.Types.Continue, t, "btn_continue", 0, -120));
		n.background = Background.BGTypes.Home;
		n.label = label;
		n.icon = icon;
		// One sprite per item type, named after the enum value and indexed by the type's number.
		n.sprites = B.Named(Enumerable.Range(0, Item.TOTAL_ITEMS).Select(i => ((Item.Type)i).ToString()).ToArray());
	}

	// ---- HUD and gameplay

	static void Hud(Transform t)
	{
		// Timer, goal and money counters sit across the top at y 210: left, centre and right.
		GameTimer timer = At(B.Ui("GameTimer", t), -300, 210).AddComponent<GameTimer>();
		timer.label = Txt("GameTimerLabel", timer.transform);
		GoalCounter goal = At(B.Ui("GoalCounter", t), 0, 210).AddComponent<GoalCounter>();
		goal.label = Txt("GoalLabel", goal.transform);
		goal.bar = Img("GoalBar", goal.transform);
		goal.icon = Img("GoalIcon", goal.transform);
		goal.sprites = B.Named("coins", "customers", "satisfaction");
		MoneyCounter money = At(B.Ui("MoneyCounter", t), 300, 210).AddComponent<MoneyCounter>();
		money.credit = B.Add<MoneyCredit>("MoneyCredit", money.transform);
		// The money text is a child of MoneyCredit, not of the counter itself.
		Txt("MoneyLabel", money.credit.transform, "0");
	}

	// An item as the prefab holds it: Item on the root, the picture a SpriteUI child with real bounds.
	static Item ItemPrefab(string name, Transform parent, Item.Type type, float h)
	{
		// Each item's picture is 60 wide, with a height set by its rank.
		Item it = At(B.Go(name, parent), 0, 0).AddComponent<Item>();
		it.type = type;
		Spr(name + "Sprite", it.transform, 60, h);
		return it;
	}

	/// <summary>
	/// One height per rank of three types, indexed by i / 3. Types 3 to 5 are 44 tall, and the six
	/// entries cover at most eighteen types.
	/// </summary>
	static readonly float[] rankHeights = { 30, 44, 24, 28, 10, 24 };

	static void Items()
	{
		ItemsManager m = B.Add<ItemsManager>("ItemsManager", null, false);
		// Prefabs are parked at (5000, 5000), far from every position the scene lays out.
		Transform prefabs = At(B.Go("ItemPrefabs"), 5000, 5000).transform;
		// The array holds every type in order, then three cream variants for types 0, 1 and 2 at
		// indices TOTAL_ITEMS to TOTAL_ITEMS + 2. Each variant is 20 tall.
		m.items = new Item[Item.TOTAL_ITEMS + 3];
		for (int i = 0; i < Item.TOTAL_ITEMS; i++)
			m.items[i] = ItemPrefab("Item" + (Item.Type)i, prefabs, (Item.Type)i, rankHeights[i / 3]);
		for (int i = 0; i < 3; i++)
			m.items[Item.TOTAL_ITEMS + i] = ItemPrefab("Item" + (Item.Type)i + "Cream", prefabs, (Item.Type)i, 20);
		m.baseItems = new BaseItem[Item.TOTAL_ITEMS];
		for (int i = 0; i < Item.TOTAL_ITEMS; i++)
		{
			// Shelves form columns of three: x = -370 + (i / 3) * 45, y = -80 - (i % 3) * 60.
			// Shelf 5 sits at (-325, -200).
			GameObject go = At(B.Go("Shelf" + (Item.Type)i, m.transform), -370 + i / 3 * 45, -80 - i % 3 * 60);
			go.AddComponent<SpriteRenderer>().sprite = B.Sprite(40, 50);
			Box(go, 40, 50);
			// Held off in the scene until the day's start activates the shelves.
			go.GetComponent<BoxCollider2D>().enabled = false;
			BaseItem b = m.baseItems[i] = go.AddComponent<BaseItem>();
			b.type = (Item.Type)i;
			// The listing counts a shelf as open when this lock's object is inactive.
			b.lockIcon = Spr("ShelfLock" + (Item.Type)i, go.transform, 20, 20).gameObject;
		}
	}

	static void Buddies()
	{
		BuddyManager m = B.Add<BuddyManager>("BuddyManager", null, false);
		m.transform.localPosition = new Vector3(0, 60, 0);
		// One customer per order slot. Each starts at the manager's startPos as read at build
		// time.
		m.looks = B.Sprites(4);
		m.buddies = new Buddy[OrderManager.TOTAL_ORDERS];
		for (int i = 0; i < m.buddies.Length; i++)
		{
			GameObject go = At(B.Go("Buddy" + i, m.transform), m.startPos, 0);
			Buddy b = m.buddies[i] = go.AddComponent<Buddy>();
			// End positions step 150 apart, centred on slot 2: slot 0 stops at -300 and slot 2 at
			// 0.
			b.endPos = (i - 2) * 150;
			b.sprite = go.AddComponent<SpriteRenderer>();
		}
	}

	static Cupcake CupcakeObj<T>(string name, Transform parent, float x, float y) where T : Cupcake
	{
		// A 90 by 1 collider. The component is returned as Cupcake, so callers cast to the subtype
		// they asked for.
		GameObject go = At(B.Go(name, parent), x, y);
		Box(go, 90, 1);
		return go.AddComponent<T>();
	}

	static void Orders()
	{
		OrderManager m = B.Add<OrderManager>("OrderManager", null, false);
		m.transform.localPosition = new Vector3(0, 120, 0);
		m.orders = new Order[OrderManager.TOTAL_ORDERS];
		for (int i = 0; i < m.orders.Length; i++)
		{
			// The bubble lives beside the order: it shows while the order itself is still hidden.
			GameObject bg = B.Ui("Bubble" + i, m.transform);
			bg.AddComponent<SpriteRenderer>().sprite = B.Sprite(120, 140);
			TweenControllerUI bgc = bg.AddComponent<TweenControllerUI>();
			// The bubble's controller does not run on its own. It holds a "show" group that pops
			// in and a "flash" group that tints from light red to white in 0.4 s.
			bgc.automaticController = false;
			bgc.animations = new[] { B.Group("show", Pop(bg)), B.Group("flash", ColorTween(bg, new Color(1, 0.3f, 0.3f), Color.white)) };

			GameObject go = B.Go("Order#" + i, m.transform);
			// The order's collider matches the 120 by 140 bubble.
			Box(go, 120, 140);
			Order o = m.orders[i] = go.AddComponent<Order>();
			o.orderId = i;
			o.background = bgc;
			// Content sits 26 units left and pops in. It holds the cupcake, the item icons, the
			// joker and the question mark.
			GameObject content = At(B.Go("OrderContent" + i, go.transform), -26, 0);
			o.content = Pop(content);
			o.cupcake = CupcakeObj<Cupcake>("OrderCupcake" + i, content.transform, 0, -30);
			o.items = B.Go("OrderItems" + i, content.transform).AddComponent<OrderItems>();
			o.items.types = new List<Item.Type>();
			// The type list starts empty. There is one icon per item type, indexed by type number.
			o.items.items = new GameObject[Item.TOTAL_ITEMS];
			for (int k = 0; k < Item.TOTAL_ITEMS; k++)
				o.items.items[k] = Spr("OrderItem" + i + (Item.Type)k, o.items.transform, 30, 30).gameObject;
			o.joker = Spr("OrderJoker" + i, content.transform, 40, 40).gameObject;
			o.question = Spr("OrderQuestion" + i, content.transform, 20, 30).gameObject;
			// The timer bar is 8 by 100, placed right of the content. Its gradient starts empty,
			// and it fades in from transparent white.
			SpriteUI bar = Spr("OrderTimer" + i, go.transform, 8, 100, 40, 0);
			o.timer = bar.gameObject.AddComponent<OrderTimer>();
			o.timer.gradient = new Gradient();
			o.timer.anim = ColorTween(bar.gameObject, new Color(1, 1, 1, 0), Color.white);
			GameObject sm = At(B.Go("OrderSmiley" + i, go.transform), 40, 60);
			o.smiley = sm.AddComponent<OrderSmiley>();
			o.smiley.smileys = B.Sprites(6);
			(o.smiley.sprite = sm.AddComponent<SpriteRenderer>()).sprite = o.smiley.smileys[0];
			o.smiley.anim = ColorTween(sm, new Color(1, 1, 1, 0), Color.white);
			GameObject res = B.Go("OrderResult" + i, go.transform);
			o.result = res.AddComponent<OrderResult>();
			o.result.sprite = res.AddComponent<SpriteRenderer>();
			o.result.validate = B.Sprite();
			o.result.unvalidate = B.Sprite();
			o.result.anim = res.AddComponent<TweenControllerUI>();
			o.result.anim.automaticController = false;
			TweenScaleUI rs = Pop(res);
			TweenAlphaUI ra = res.AddComponent<TweenAlphaUI>();
			ra.from = 1; ra.to = 0; ra.duration = 0.4f;
			// The result's "show" group pops it in; "hide" fades alpha from 1 to 0 in 0.4 s.
			o.result.anim.animations = new[] { B.Group("show", rs), B.Group("hide", ra) };
		}
	}

	static void Crafting()
	{
		// The station object is named by BaseItem.CRAFTING and has a 110 by 130 collider. The cake
		// sits 40 below its centre with a shadow under it.
		GameObject station = At(B.Go(BaseItem.CRAFTING), -20, -150);
		Box(station, 110, 130);
		CraftingCake c = (CraftingCake)CupcakeObj<CraftingCake>("CraftingCake", station.transform, 0, -40);
		Pop(c.gameObject);
		c.shadow = Spr("CraftingShadow", station.transform, 90, 20, 0, -45).gameObject;
	}

	static void ShowCases()
	{
		ShowCaseManager m = B.Add<ShowCaseManager>("ShowCaseManager", null, false);
		m.showcases = new ShowCase[4];
		for (int i = 0; i < 4; i++)
		{
			// Four showcases at x 100, 170, 240 and 310, y -40. Each cake's slotId equals its
			// array index.
			GameObject go = At(B.Go("Vitrine#" + i, m.transform), 100 + i * 70, -40);
			Box(go, 60, 70);
			ShowCase s = m.showcases[i] = go.AddComponent<ShowCase>();
			ShowCaseCake k = (ShowCaseCake)CupcakeObj<ShowCaseCake>("ShowcaseCake" + i, go.transform, 0, -30);
			Pop(k.gameObject);
			k.slotId = i;
			k.shadow = Spr("ShowcaseShadow" + i, go.transform, 60, 16, 0, -33).gameObject;
			s.cupcake = k;
		}
	}

	static GameObject Trash()
	{
		// Bottom-right at (360, -190), with a 70 by 80 collider matching its picture.
		GameObject go = At(B.Go("Trash"), 360, -190);
		go.AddComponent<SpriteRenderer>().sprite = B.Sprite(70, 80);
		Box(go, 70, 80);
		return go;
	}

	static void Drag()
	{
		// Dragged pictures reuse the rank heights, so a dragged item matches its prefab's size.
		// The drag cupcake is drawn in front.
		B.Add<DragSystemUI>("DragSystemUI", null, false).dragZone = 4;
		DragItems d = B.Add<DragItems>("DragItems", null, false);
		d.items = new GameObject[Item.TOTAL_ITEMS];
		for (int i = 0; i < Item.TOTAL_ITEMS; i++)
			d.items[i] = Spr("DragItem" + (Item.Type)i, d.transform, 60, rankHeights[i / 3]).gameObject;
		d.cupcake = CupcakeObj<Cupcake>("DragCupcake", d.transform, 0, 0);
		d.cupcake.alwaysInFront = true;
	}

	static void Gains(Transform t)
	{
		GainIndicators g = B.Add<GainIndicators>("GainIndicators", t);
		g.transform.localPosition = new Vector3(0, 180, 0);
		// Even slots run from green to red across six steps (slot 0 is (0, 1, 0), slot 4 is (0.4,
		// 0.6, 0), slot 10 is (1, 0, 0)). Odd slots are black.
		g.colors = new Color[12];
		for (int i = 0; i < 6; i++)
		{
			g.colors[i * 2] = new Color(i / 5f, 1 - i / 5f, 0);
			g.colors[i * 2 + 1] = Color.black;
		}
		g.indicators = new Indicator[10];
		for (int i = 0; i < 10; i++)
		{
			// Ten indicators, each with its own label, icon, two outlines, two sprites, a fade
			// from alpha 1 to 0, a position tween and a controller.
			GameObject go = B.Ui("Indicator" + i, g.transform);
			go.AddComponent<CanvasGroup>();
			Indicator ind = g.indicators[i] = go.AddComponent<Indicator>();
			ind.label = B.Label("IndicatorLabel" + i, go.transform);
			ind.labelOutline = ind.label.gameObject.AddComponent<Outline>();
			ind.icon = B.Add<Image2D>("IndicatorIcon" + i, go.transform);
			ind.icon.GetComponent<Image>().sprite = B.Sprite(24, 24);
			ind.iconOutline = ind.icon.gameObject.AddComponent<Outline>();
			ind.sprites = B.Sprites(2);
			ind.alpha = go.AddComponent<TweenAlphaUI>();
			ind.alpha.from = 1; ind.alpha.to = 0;
			ind.pos = go.AddComponent<TweenPositionUI>();
			ind.anim = go.AddComponent<TweenControllerUI>();
		}
	}
}
