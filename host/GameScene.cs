using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using B = Build;

// The "Game" scene as the editor would hold it: every object, component and inspector value (JOBS.md §1, §3).
public static class GameScene
{
	static readonly MenuButton2D.Types T_Yes = MenuButton2D.Types.Yes, T_No = MenuButton2D.Types.No, T_Ok = MenuButton2D.Types.Ok;

	public static void Build()
	{
		B.Common(true);
		B.Go("Fader").AddComponent<TextureUI>().gameObject.AddComponent<Fader>();

		Transform root = B.Ui("Canvas").transform;
		GameUI game = B.Add<GameUI>("GameUI", root);
		game.titleBar = false;
		game.buttons = new[] { B.Button("Pause", MenuButton2D.Types.Pause, game, game.transform, "btn_pause") };
		Hud(game.transform);
		game.dayMessage = DayMsg(root);
		Pause(root);
		GoodJob(root);
		BadJob(root);
		EndGame(root);
		Shop(root);
		NewItem(root);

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
		GameObject go = At(B.Go(name, parent), x, y);
		go.AddComponent<SpriteRenderer>().sprite = Pic(w, h);
		return go.AddComponent<SpriteUI>();
	}

	static GameObject At(GameObject go, float x, float y)
	{
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static Text Txt(string name, Transform parent, string text = "")
	{
		return B.Label(name, parent, text).GetComponent<Text>();
	}

	static Image Img(string name, Transform parent)
	{
		Image i = B.Add<Image>(name, parent);
		i.sprite = Pic();
		return i;
	}

	static BoxCollider2D Box(GameObject go, float w, float h)
	{
		BoxCollider2D c = go.GetComponent<BoxCollider2D>() ?? go.AddComponent<BoxCollider2D>();
		c.size = new Vector2(w, h);
		return c;
	}

	static T Tw<T>(GameObject go) where T : TweenUI
	{
		return go.AddComponent<T>();
	}

	static TweenScaleUI Pop(GameObject go)
	{
		TweenScaleUI t = go.AddComponent<TweenScaleUI>();
		t.xFrom = t.yFrom = 0;
		return t;
	}

	static TweenColorUI ColorTween(GameObject go, Color from, Color to)
	{
		TweenColorUI t = go.AddComponent<TweenColorUI>();
		t.colorGradient = B.Gradient(from, to);
		return t;
	}

	static MenuButton2D Btn(string name, MenuButton2D.Types type, GameStage owner, Transform parent, string res, float x = 0, float y = 0)
	{
		MenuButton2D b = B.Button(name, type, owner, parent, res);
		At(b.gameObject, x, y);
		return b;
	}

	static T Stage<T>(string name, Transform root) where T : GameStage
	{
		T s = B.Add<T>(name, root);
		s.hideOnAwake = true;
		return s;
	}

	static T Popup<T>(string name, Transform parent, GameStage owner, params (string name, MenuButton2D.Types type, string res)[] btns) where T : PopupPanel
	{
		GameObject go = B.Ui(name, parent);
		Image bg = go.AddComponent<Image>();
		T p = go.AddComponent<T>();
		p.hideAtStart = true;
		p.background = bg;
		p.tweenColor = ColorTween(go, new Color(0, 0, 0, 0), new Color(0, 0, 0, 0.6f));
		GameObject panel = B.Ui(name + "Panel", go.transform);
		TweenPositionUI pos = panel.AddComponent<TweenPositionUI>();
		pos.from = new Vector2(0, -480);
		p.buttons = new MenuButton2D[btns.Length];
		for (int i = 0; i < btns.Length; i++)
			p.buttons[i] = Btn(btns[i].name, btns[i].type, owner, panel.transform, btns[i].res, (i - (btns.Length - 1) / 2f) * 160, -80);
		if (p is AdsPopup a)
		{
			a.position = pos;
			a.title = Txt(name + "Title", panel.transform);
			a.label = Txt(name + "Label", panel.transform);
		}
		else if (p is Ask4RatePopup r)
		{
			r.position = pos;
			r.label = Txt(name + "Label", panel.transform);
			r.check = Img(name + "Check", panel.transform).gameObject;
		}
		return p;
	}

	static TutoArrow Arrow(string name, Transform parent)
	{
		GameObject go = B.Ui(name, parent);
		go.AddComponent<Image>().sprite = Pic(40, 60);
		TutoArrow a = go.AddComponent<TutoArrow>();
		a.tweenAlpha = go.AddComponent<TweenAlphaUI>();
		return a;
	}

	static DayMessage DayMsg(Transform root)
	{
		GameObject go = B.Ui("DayMessage", root);
		go.AddComponent<CanvasGroup>();
		DayMessage d = go.AddComponent<DayMessage>();
		d.title = Txt("DayTitle", go.transform);
		d.goal = Txt("DayGoal", go.transform);
		d.tweenIn = Pop(go);
		d.tweenIn.duration = 0.5f;
		TweenAlphaUI a = go.AddComponent<TweenAlphaUI>();
		a.from = 1; a.to = 0; a.duration = 0.5f;
		d.tweenOut = a;
		return d;
	}

	static void NewItem(Transform root)
	{
		NewItemUI n = Stage<NewItemUI>("NewItemUI", root);
		n.background = Background.BGTypes.Home;
		n.label = Txt("NewItemLabel", n.transform);
		n.icon = Img("NewItemIcon", n.transform);
		n.sprites = Sprites(Item.TOTAL_ITEMS);
		n.buttons = new[] { Btn("NewItemContinue", MenuButton2D.Types.Continue, n, n.transform, "btn_continue", 0, -120) };
	}

	// ---- stages

	static void Pause(Transform root)
	{
		PauseUI p = Stage<PauseUI>("PauseUI", root);
		Transform t = p.transform;
		p.dayLabel = Txt("PauseDay", t);
		p.musicIcons = Sprites(2);
		p.soundIcons = Sprites(2);
		p.buttons = new[] {
			Btn("PauseMusic", MenuButton2D.Types.Music, p, t, null, -60, 40),
			Btn("PauseSound", MenuButton2D.Types.Sound, p, t, null, 60, 40),
			Btn("PauseContinue", MenuButton2D.Types.Continue, p, t, "btn_continue", 0, -20),
			Btn("PauseRetry", MenuButton2D.Types.Retry, p, t, "btn_retry", 0, -80),
			Btn("PauseHome", MenuButton2D.Types.Home, p, t, "btn_home", 0, -140) };
		p.musicIcon = Img("PauseMusicIcon", p.buttons[0].transform);
		p.soundIcon = Img("PauseSoundIcon", p.buttons[1].transform);
	}

	static void GoodJob(Transform root)
	{
		GoodJobUI g = Stage<GoodJobUI>("GoodJobUI", root);
		Transform t = g.transform;
		g.subTitle = Txt("GoodJobSubtitle", t);
		g.coinCounter = Txt("GoodJobCoins", t);
		g.tipsCounter = Txt("GoodJobTips", t);
		g.moneyCounter = Txt("GoodJobTotal", t);
		g.resultIcon = Img("GoodJobResultIcon", t);
		g.resultCounter = Txt("GoodJobResult", t);
		g.goalCounter = Txt("GoodJobGoal", t);
		g.scoreIcon = Img("GoodJobScoreIcon", t);
		g.scoreCounter = Txt("GoodJobScore", t);
		g.nextItem = Txt("GoodJobNextItem", t);
		g.sprites = Sprites(3);
		g.stars = B.Add<GoodJobStars>("GoodJobStars", t);
		g.stars.soundDelay = 0.3f;
		g.stars.stars = new TweenScaleUI[3];
		for (int i = 0; i < 3; i++)
		{
			g.stars.stars[i] = Pop(At(B.Ui("Star" + i, g.stars.transform), (i - 1) * 80, 0));
			g.stars.stars[i].delay = i * 0.3f;
			g.stars.stars[i].gameObject.AddComponent<Image>().sprite = Pic();
		}
		GameObject tw = B.Ui("GoodJobTweens", t);
		g.waitTween = Tw<TweenFloat>(tw);
		g.gainTween = Tw<TweenFloat>(tw);
		g.tipsTween = Tw<TweenFloat>(tw);
		g.totalTween = Tw<TweenFloat>(tw);
		g.diffTween = Tw<TweenFloat>(tw);
		g.buttons = new[] {
			Btn("GoodJobContinue", MenuButton2D.Types.Continue, g, t, "btn_continue", 0, -120),
			Btn("GoodJobAds", MenuButton2D.Types.ContinueAds, g, t, "btn_double", 0, -180),
			Btn("GoodJobShop", MenuButton2D.Types.Shop, g, t, "btn_shop", -200, -120),
			Btn("GoodJobHome", MenuButton2D.Types.Home, g, t, "btn_home", 200, -120) };
		g.shopBtn = g.buttons[2];
		g.buttonsAnim = new TweenPositionUI[4];
		for (int i = 0; i < 4; i++)
		{
			TweenPositionUI p = g.buttonsAnim[i] = g.buttons[i].gameObject.AddComponent<TweenPositionUI>();
			p.to = g.buttons[i].transform.localPosition;
			p.from = p.to + new Vector2(0, -300);
			p.delay = i * 0.1f;
		}
		g.popAdsBtn = g.buttons[1].gameObject.AddComponent<TweenScaleUI>();
		g.popAdsBtn.xTo = g.popAdsBtn.yTo = 1.1f;
		g.popShopAlert = Pop(Img("GoodJobShopAlert", g.buttons[2].transform).gameObject);
		g.arrow = Arrow("GoodJobArrow", t);
		g.ask4Rate = Popup<Ask4RatePopup>("RatePopup", t, g, ("RateYes", T_Yes, "btn_yes"), ("RateNo", T_No, "btn_no"), ("RateNoAsk", MenuButton2D.Types.NoAsk, "btn_noask"));
		g.adsPopup = Popup<AdsPopup>("GoodJobAdsPopup", t, g, ("GoodJobAdsYes", MenuButton2D.Types.YesAds, "btn_yes"), ("GoodJobAdsNo", MenuButton2D.Types.NoAds, "btn_no"));
		g.adsFailPopup = Popup<AdsPopup>("GoodJobFailPopup", t, g, ("GoodJobFailOk", T_Ok, "btn_ok"));
	}

	static void BadJob(Transform root)
	{
		BadJobUI b = Stage<BadJobUI>("BadJobUI", root);
		Transform t = b.transform;
		b.background = Background.BGTypes.Settings;
		b.buttons = new[] {
			Btn("BadJobRetry", MenuButton2D.Types.Retry, b, t, "btn_retry", 0, -60),
			Btn("BadJobHome", MenuButton2D.Types.Home, b, t, "btn_home", 200, -120),
			Btn("BadJobAds", MenuButton2D.Types.RetryAds, b, t, "btn_moretime", 0, -120),
			Btn("BadJobShop", MenuButton2D.Types.Shop, b, t, "btn_shop", -200, -120) };
		b.popAdsBtn = b.buttons[2].gameObject.AddComponent<TweenScaleUI>();
		b.popAdsBtn.xTo = b.popAdsBtn.yTo = 1.1f;
		b.popShopAlert = Pop(Img("BadJobShopAlert", b.buttons[3].transform).gameObject);
		b.popup = Popup<AdsPopup>("BadJobAdsPopup", t, b, ("BadJobAdsYes", T_Yes, "btn_yes"), ("BadJobAdsNo", T_No, "btn_no"));
		b.failPopup = Popup<AdsPopup>("BadJobFailPopup", t, b, ("BadJobFailOk", T_Ok, "btn_ok"));
	}

	static void EndGame(Transform root)
	{
		EndGameUI e = Stage<EndGameUI>("EndGameUI", root);
		Txt("EndGameTitle", e.transform, "The End");
		e.buttons = new[] { Btn("EndGameHome", MenuButton2D.Types.Home, e, e.transform, "btn_home", 0, -120) };
	}

	static void Shop(Transform root)
	{
		ShopUI s = Stage<ShopUI>("ShopUI", root);
		Transform t = s.transform;
		s.background = Background.BGTypes.Home;
		s.buttons = new[] { Btn("ShopBack", MenuButton2D.Types.Back, s, t, "btn_back", -340, 200) };
		s.credit = Txt("ShopCredit", t, "0");
		s.tween = Tw<TweenFloat>(s.credit.gameObject);
		s.items = B.Add<ShopItems>("ShopItems", t);
		s.items.items = new ShopItem[Item.TOTAL_ITEMS];
		for (int i = 0; i < Item.TOTAL_ITEMS; i++)
		{
			GameObject go = At(B.Ui("Shop" + (Item.Type)i, s.items.transform), -300 + i / 3 * 120, 100 - i % 3 * 120);
			go.AddComponent<Image>().sprite = Pic();
			ShopItem it = s.items.items[i] = go.AddComponent<ShopItem>();
			it.item = (Item.Type)i;
			it.button = go.AddComponent<Button>();
			it.button.onClick.AddListener(() => s.itemHandler(it));
			string n = "Shop" + (Item.Type)i;
			it.itemIcon = Img(n + "Icon", go.transform);
			it.Shadow = Img(n + "Shadow", go.transform);
			it.levelBar = Img(n + "Level", go.transform);
			it.priceLabel = Txt(n + "Price", go.transform);
			it.priceIcon = Img(n + "PriceIcon", go.transform);
			it.lockIcon = Img(n + "Lock", go.transform);
			it.sellLabel = Txt(n + "Sell", go.transform);
		}
		s.arrow = Arrow("ShopArrow", t);
		s.popup = Popup<AdsPopup>("ShopVideoPopup", t, s, ("ShopVideoYes", T_Yes, "btn_yes"), ("ShopVideoNo", T_No, "btn_no"));
		s.moneyPopup = Popup<AdsPopup>("ShopMoneyPopup", t, s, ("ShopMoneyOk", T_Ok, "btn_ok"));
		s.moneyPopup.label.text = "Not enough money!";
	}

	// ---- HUD and gameplay

	static void Hud(Transform t)
	{
		GameTimer timer = At(B.Ui("GameTimer", t), -300, 210).AddComponent<GameTimer>();
		timer.label = Txt("GameTimerLabel", timer.transform);
		GoalCounter goal = At(B.Ui("GoalCounter", t), 0, 210).AddComponent<GoalCounter>();
		goal.label = Txt("GoalLabel", goal.transform);
		goal.bar = Img("GoalBar", goal.transform);
		goal.icon = Img("GoalIcon", goal.transform);
		goal.sprites = Sprites(3);
		MoneyCounter money = At(B.Ui("MoneyCounter", t), 300, 210).AddComponent<MoneyCounter>();
		money.credit = B.Add<MoneyCredit>("MoneyCredit", money.transform);
		Txt("MoneyLabel", money.credit.transform, "0");
	}

	// An item as the prefab holds it: Item on the root, the picture a SpriteUI child with real bounds.
	static Item ItemPrefab(string name, Transform parent, Item.Type type, float h)
	{
		Item it = At(B.Go(name, parent), 0, 0).AddComponent<Item>();
		it.type = type;
		Spr(name + "Sprite", it.transform, 60, h);
		return it;
	}

	static readonly float[] rankHeights = { 30, 44, 24, 28, 10, 24 };

	static void Items()
	{
		ItemsManager m = B.Add<ItemsManager>("ItemsManager", null, false);
		Transform prefabs = At(B.Go("ItemPrefabs"), 5000, 5000).transform;
		m.items = new Item[Item.TOTAL_ITEMS + 3];
		for (int i = 0; i < Item.TOTAL_ITEMS; i++)
			m.items[i] = ItemPrefab("Item" + (Item.Type)i, prefabs, (Item.Type)i, rankHeights[i / 3]);
		for (int i = 0; i < 3; i++)
			m.items[Item.TOTAL_ITEMS + i] = ItemPrefab("Item" + (Item.Type)i + "Cream", prefabs, (Item.Type)i, 20);
		m.baseItems = new BaseItem[Item.TOTAL_ITEMS];
		for (int i = 0; i < Item.TOTAL_ITEMS; i++)
		{
			GameObject go = At(B.Go("Shelf" + (Item.Type)i, m.transform), -370 + i / 3 * 45, -80 - i % 3 * 60);
			go.AddComponent<SpriteRenderer>().sprite = Pic(40, 50);
			Box(go, 40, 50);
			BaseItem b = m.baseItems[i] = go.AddComponent<BaseItem>();
			b.type = (Item.Type)i;
			b.lockIcon = Spr("ShelfLock" + (Item.Type)i, go.transform, 20, 20).gameObject;
		}
	}

	static void Buddies()
	{
		BuddyManager m = B.Add<BuddyManager>("BuddyManager", null, false);
		m.transform.localPosition = new Vector3(0, 60, 0);
		m.looks = Sprites(4);
		m.buddies = new Buddy[OrderManager.TOTAL_ORDERS];
		for (int i = 0; i < m.buddies.Length; i++)
		{
			GameObject go = At(B.Go("Buddy" + i, m.transform), m.startPos, 0);
			Buddy b = m.buddies[i] = go.AddComponent<Buddy>();
			b.endPos = (i - 2) * 150;
			b.sprite = go.AddComponent<SpriteRenderer>();
		}
	}

	static Cupcake CupcakeObj<T>(string name, Transform parent, float x, float y) where T : Cupcake
	{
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
			bg.AddComponent<SpriteRenderer>().sprite = Pic(120, 140);
			TweenControllerUI bgc = bg.AddComponent<TweenControllerUI>();
			bgc.automaticController = false;
			bgc.animations = new[] { B.Group("show", Pop(bg)), B.Group("flash", ColorTween(bg, new Color(1, 0.3f, 0.3f), Color.white)) };

			GameObject go = B.Go("Order#" + i, m.transform);
			Box(go, 120, 140);
			Order o = m.orders[i] = go.AddComponent<Order>();
			o.orderId = i;
			o.background = bgc;
			GameObject content = At(B.Go("OrderContent" + i, go.transform), -26, 0);
			o.content = Pop(content);
			o.cupcake = CupcakeObj<Cupcake>("OrderCupcake" + i, content.transform, 0, -30);
			o.items = B.Go("OrderItems" + i, content.transform).AddComponent<OrderItems>();
			o.items.types = new List<Item.Type>();
			o.items.items = new GameObject[Item.TOTAL_ITEMS];
			for (int k = 0; k < Item.TOTAL_ITEMS; k++)
				o.items.items[k] = Spr("OrderItem" + i + (Item.Type)k, o.items.transform, 30, 30).gameObject;
			o.joker = Spr("OrderJoker" + i, content.transform, 40, 40).gameObject;
			o.question = Spr("OrderQuestion" + i, content.transform, 20, 30).gameObject;
			SpriteUI bar = Spr("OrderTimer" + i, go.transform, 8, 100, 40, 0);
			o.timer = bar.gameObject.AddComponent<OrderTimer>();
			o.timer.gradient = new Gradient();
			o.timer.anim = ColorTween(bar.gameObject, new Color(1, 1, 1, 0), Color.white);
			GameObject sm = At(B.Go("OrderSmiley" + i, go.transform), 40, 60);
			o.smiley = sm.AddComponent<OrderSmiley>();
			o.smiley.smileys = Sprites(6);
			(o.smiley.sprite = sm.AddComponent<SpriteRenderer>()).sprite = o.smiley.smileys[0];
			o.smiley.anim = ColorTween(sm, new Color(1, 1, 1, 0), Color.white);
			GameObject res = B.Go("OrderResult" + i, go.transform);
			o.result = res.AddComponent<OrderResult>();
			o.result.sprite = res.AddComponent<SpriteRenderer>();
			o.result.validate = Pic();
			o.result.unvalidate = Pic();
			o.result.anim = res.AddComponent<TweenControllerUI>();
			o.result.anim.automaticController = false;
			TweenScaleUI rs = Pop(res);
			TweenAlphaUI ra = res.AddComponent<TweenAlphaUI>();
			ra.from = 1; ra.to = 0;
			o.result.anim.animations = new[] { B.Group("show", rs), B.Group("hide", ra) };
		}
	}

	static void Crafting()
	{
		GameObject station = At(B.Go(BaseItem.CRAFTING), -20, -150);
		Box(station, 110, 130);
		CraftingCake c = (CraftingCake)CupcakeObj<CraftingCake>("CraftingCake", station.transform, 0, -40);
		c.gameObject.AddComponent<TweenScaleUI>();
		c.shadow = Spr("CraftingShadow", station.transform, 90, 20, 0, -45).gameObject;
	}

	static void ShowCases()
	{
		ShowCaseManager m = B.Add<ShowCaseManager>("ShowCaseManager", null, false);
		m.showcases = new ShowCase[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject go = At(B.Go("Vitrine#" + i, m.transform), 100 + i * 70, -40);
			Box(go, 60, 70);
			ShowCase s = m.showcases[i] = go.AddComponent<ShowCase>();
			ShowCaseCake k = (ShowCaseCake)CupcakeObj<ShowCaseCake>("ShowcaseCake" + i, go.transform, 0, -30);
			k.gameObject.AddComponent<TweenScaleUI>().xFrom = 0.5f;
			k.slotId = i;
			k.shadow = Spr("ShowcaseShadow" + i, go.transform, 60, 16, 0, -33).gameObject;
			s.cupcake = k;
		}
	}

	static GameObject Trash()
	{
		GameObject go = At(B.Go("Trash"), 360, -190);
		go.AddComponent<SpriteRenderer>().sprite = Pic(70, 80);
		Box(go, 70, 80);
		return go;
	}

	static void Drag()
	{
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
		g.transform.localPosition = new Vector3(0, 200, 0);
		g.colors = new Color[12];
		for (int i = 0; i < 6; i++)
		{
			g.colors[i * 2] = new Color(i / 5f, 1 - i / 5f, 0);
			g.colors[i * 2 + 1] = Color.black;
		}
		g.indicators = new Indicator[10];
		for (int i = 0; i < 10; i++)
		{
			GameObject go = B.Ui("Indicator" + i, g.transform);
			go.AddComponent<CanvasGroup>();
			Indicator ind = g.indicators[i] = go.AddComponent<Indicator>();
			ind.label = B.Label("IndicatorLabel" + i, go.transform);
			ind.labelOutline = ind.label.gameObject.AddComponent<Outline>();
			ind.icon = B.Add<Image2D>("IndicatorIcon" + i, go.transform);
			ind.icon.GetComponent<Image>().sprite = Pic(24, 24);
			ind.iconOutline = ind.icon.gameObject.AddComponent<Outline>();
			ind.sprites = Sprites(2);
			ind.alpha = go.AddComponent<TweenAlphaUI>();
			ind.alpha.from = 1; ind.alpha.to = 0;
			ind.pos = go.AddComponent<TweenPositionUI>();
			ind.anim = go.AddComponent<TweenControllerUI>();
		}
	}

	// Sprites of the given size in world units (one pixel a unit, as the camera shows them).
	static Sprite Pic(float w = 100, float h = 100)
	{
		return Sprite.Create(B.Texture((int)w, (int)h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f), 1);
	}

	static Sprite[] Sprites(int n)
	{
		Sprite[] s = new Sprite[n];
		for (int i = 0; i < n; i++) s[i] = Pic();
		return s;
	}
}
