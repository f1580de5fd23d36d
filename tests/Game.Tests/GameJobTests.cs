/*
 * Drives the Game scene through a HostSession from HostFixture.Start, playing scripted drag, tap
 * and wait commands and then checking the game's singletons, texts found by name, logged sounds
 * and saved prefs. Day starts a later day: it passes prefs that mark the day as reached and the
 * shop tutorial as passed, sets GameManager.currentDay, loads the scene and waits until play runs.
 * Launch, Ready, Make and ServeNext build on one another. Launch asks OrderManager for an order on
 * a free buddy slot, and Ready waits for an order to activate. Make drags shelf items onto
 * Crafting, and ServeNext picks what an order needs and drags the cake onto it. Win repeats
 * ServeNext until GoalCounter has no goal left, then waits for GoodJobUI.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static HostFixture;
using I = Item.Type;

// The Game scene's jobs of issue 6 (6, 8-17), played through the host from a fresh start; days after 0
// start from the saved prefs a previous win leaves.
public class GameJobTests
{
	/// <summary>
	/// Free orders and the tutorial's first order are served with this cake. ServeNext overwrites
	/// the entry at index Item.getRank of a constrained item, so the order of these three matters.
	/// </summary>
	static readonly I[] Any = { I.Base02, I.Cake01, I.Frosting01 };

	/// <summary>
	/// Extra prefs go after the defaults. Job15 passes shopTutoPassed=0 after the default
	/// shopTutoPassed=1 and then expects the shop tutorial arrow.
	/// </summary>
	static HostSession Day(int day, string prefs = "")
	{
		HostSession s = Start("topDayPlayed=" + day + "\nshopTutoPassed=1\n" + prefs);
		GameManager.currentDay = day;
		Application.LoadLevel("Game");
		// Three seconds is past the day's opening fade, which Job8 checks: the fader is still
		// opaque at 0.5 seconds and the game runs by 3.
		s.Play("wait 3");
		return s;
	}

	static bool Shown(string name) { return HostSession.Find(name) != null; }

	static bool Home() { return Object.FindObjectOfType<HomeUI>() != null; }

	static void Make(HostSession s, IEnumerable<I> cake)
	{
		foreach (I t in cake) s.Run("drag Shelf" + t + " Crafting");
	}

	static Order Launch(HostSession s, params I[] cake)
	{
		// Takes the first of the five buddy slots that is available. First throws if none of them
		// is.
		int id = Enumerable.Range(0, 5).First(i => BuddyManager.Instance.buddies[i].available);
		// Job10 checks how the item list sets the order kind: an empty list gives ORDER_FREE, a
		// single item ORDER_CONSTRAINED, and Base02 with Cake01 a fixed order.
		OrderManager.Instance.launchDefinedOrder(id, 0, cake.ToList());
		return Ready(s, OrderManager.Instance.orders[id]);
	}

	static Order Ready(HostSession s, Order o = null)
	{
		// Waits in half-second steps, at most 100 of them (50 seconds). It stops once the given
		// order, or any order when none is given, is activated.
		for (int i = 0; i < 100 && (o == null ? OrderManager.Instance.orders.All(x => !x.activated) : !o.activated); i++) s.Run("wait 0.5");
		// With no order given this throws if none activated within the limit.
		return o ?? OrderManager.Instance.orders.First(x => x.activated);
	}

	// Builds what the next order asks and serves it.
	static void ServeNext(HostSession s)
	{
		Order o = Ready(s);
		// A fixed order gets exactly its types; free and constrained orders start from Any.
		List<I> c = o.type == Order.ORDER_FIXED ? o.types.ToList() : Any.ToList();
		if (o.type == Order.ORDER_CONSTRAINED)
		{
			int r = (int)Item.getRank(o.types[0]);
			// A constrained item of rank r below 3 replaces Any[r], so a rank-1 item takes
			// Cake01's place. Any other rank is appended as a fourth layer.
			if (r < 3) c[r] = o.types[0]; else c.Add(o.types[0]);
		}
		Make(s, c);
		s.Run("drag CraftingCake " + o.name);
	}

	static void Win(HostSession s)
	{
		// Caps the serving at 40 orders, then waits up to 400 half seconds (200 seconds) for the
		// win screen.
		for (int i = 0; i < 40 && GoalCounter.Instance.isGoalLeft(); i++) ServeNext(s);
		for (int i = 0; i < 400 && !Shown("GoodJobUI"); i++) s.Run("wait 0.5");
		s.Play("wait 5");
	}

	[Fact]
	public void Job6_TutorialFromItsFirstOrderToGoodJob()
	{
		HostSession s = Start();
		s.Play("wait 3;tap Play;wait 10");
		Assert.True(GameUI.trainingMode);
		Assert.Equal(Any, OrderManager.Instance.orders[0].types);
		// The first tutorial order asks for Any. A free order is expected next.
		s.Play("drag ShelfBase02 Crafting;drag ShelfCake01 Crafting;drag ShelfFrosting01 Crafting;drag CraftingCake Order#0;wait 10");
		Assert.Equal(Order.ORDER_FREE, OrderManager.Instance.orders[1].type);
		s.Play("drag ShelfBase02 Crafting;drag ShelfCake01 Crafting;drag CraftingCake Order#1;wait 10");
		// This cake is stored in showcase slot 0 rather than served. Later it goes to order 2,
		// which asks for the same Base02 and Cake01.
		s.Play("drag ShelfBase02 Crafting;drag ShelfCake01 Crafting;drag CraftingCake Vitrine#0;wait 10");
		Assert.Equal(new[] { I.Base02, I.Cake01 }, OrderManager.Instance.orders[2].types);
		// After order 2 is served from the showcase, a one-layer cake goes to Trash before
		// GoodJobUI is expected.
		s.Play("drag ShowcaseCake0 Order#2;wait 10;drag ShelfBase02 Crafting;drag CraftingCake Trash;wait 6");
		Assert.True(Shown("GoodJobUI"));
		Assert.Equal("Training completed!", Get<Text>("GoodJobSubtitle").text);
		Assert.Contains("topDayPlayed=1", Saved());
		s.Play("wait 5");
		Assert.True(Get<MenuButton2D>("GoodJobContinue").activated);
	}

	[Fact]
	public void Job8_ADayStarts()
	{
		HostSession s = Start("topDayPlayed=1");
		GameManager.currentDay = 1;
		Application.LoadLevel("Game");
		// At half a second the title shows while the fader is opaque and the game is not yet
		// running.
		s.Play("wait 0.5");
		Assert.Equal("Day 1", Get<Text>("DayTitle").text);
		Assert.True(ToonFader.Instance.isOpaque() && !GameUI.Instance.isRunning());
		s.Play("wait 3");
		Assert.True(ToonFader.Instance.isTransparent() && !Shown("DayMessage"));
		Assert.True(GameUI.Instance.isRunning());
		Assert.Equal("0/12", Get<Text>("GoalLabel").text);
		// A prefix of "1:5" means the day's timer starts between 1:50 and 1:59. Job16's wait of
		// 125 seconds outlasts it.
		Assert.StartsWith("1:5", Get<Text>("GameTimerLabel").text);
		Order o = Ready(s);
		Assert.True(BuddyManager.Instance.buddies[o.orderId].gameObject.activeSelf);
		Assert.Contains("order " + o.name, s.Run("screen"));
	}

	[Fact]
	public void Job9_StackByDragging_ARefusedIngredient()
	{
		HostSession s = Day(1);
		// Cake01 alone is refused: the crafting cake stays empty and the wrongItem sound plays.
		// Base02 must go first.
		s.Play("drag ShelfCake01 Crafting");
		Assert.True(CraftingCake.Instance.isEmpty());
		Assert.True(Logged("sound wrongItem"));
		s.Play("drag ShelfBase02 Crafting;drag ShelfCake01 Crafting;drag ShelfFrosting01 Crafting");
		Assert.Equal(Any, CraftingCake.Instance.types);
		Assert.Contains("cake: Base02 Cake01 Frosting01", s.Run("screen"));
	}

	[Fact]
	public void Job10_ServeFixedFreeConstrained_WrongCupcakeComesBack()
	{
		HostSession s = Day(1);
		Order o = Launch(s, I.Base02, I.Cake01);
		Make(s, o.types.ToList());
		s.Run("drag CraftingCake " + o.name);
		// Serving Base02 and Cake01 earns 5 money plus a positive tip. The money label shows
		// gameGain, not gameMoney.
		Assert.Equal(5, GameManager.gameMoney);
		Assert.True(GameManager.gameTips > 0);
		Assert.Equal(1, GoalCounter.Instance.satisfaction);
		Assert.Equal(GameManager.gameGain.ToString(), Get<Text>("MoneyLabel").text);
		Assert.True(CraftingCake.Instance.isEmpty());

		o = Launch(s);
		Assert.Equal(Order.ORDER_FREE, o.type);
		Make(s, new[] { I.Base02, I.Cake01 });
		s.Run("drag CraftingCake " + o.name);
		Assert.Equal(2, GoalCounter.Instance.satisfaction);

		o = Launch(s, I.Frosting01);
		Assert.Equal(Order.ORDER_CONSTRAINED, o.type);
		Make(s, new[] { I.Base02, I.Cake01 });
		// Without the required Frosting01 the constrained order refuses the cake. The two layers
		// stay on Crafting, the order stays active and satisfaction does not rise.
		s.Run("drag CraftingCake " + o.name);
		Assert.Equal(2, CraftingCake.Instance.length);
		Assert.True(o.activated);
		Assert.Equal(2, GoalCounter.Instance.satisfaction);
		s.Play("drag ShelfFrosting01 Crafting;drag CraftingCake " + o.name);
		Assert.Equal(3, GoalCounter.Instance.satisfaction);
		// Three cupcakes count as baked, one for each order served. The refused attempt does not
		// count.
		Assert.Equal(3, PrefManager.Instance.cupcakesBaked.val);
	}

	[Fact]
	public void Job11_TrashACupcake()
	{
		HostSession s = Day(1);
		s.Play("drag ShelfBase02 Crafting;drag ShelfCake01 Crafting;drag CraftingCake Trash");
		Assert.True(CraftingCake.Instance.isEmpty());
		Assert.False(GameUI.Instance.nothingTrashed);
		Assert.Contains("cupcakeTrashed=1", Saved());
	}

	[Fact]
	public void Job12_ShowcaseStoreMoveServe()
	{
		HostSession s = Day(1);
		s.Play("drag ShelfBase02 Crafting;drag ShelfCake01 Crafting;drag CraftingCake Vitrine#1");
		Assert.True(CraftingCake.Instance.isEmpty());
		Assert.Contains("showcase Vitrine#1: Base02 Cake01", s.Run("screen"));
		// Dragging between showcase slots moves the cupcake: slot 1 empties and slot 3 holds the
		// same types.
		s.Play("drag ShowcaseCake1 Vitrine#3");
		Assert.True(ShowCaseManager.Instance.isEmptySlot(1));
		Assert.Equal(new[] { I.Base02, I.Cake01 }, ShowCaseManager.Instance.showcases[3].cupcake.types);
		Order o = Launch(s, I.Base02, I.Cake01);
		s.Run("drag ShowcaseCake3 " + o.name);
		Assert.True(ShowCaseManager.Instance.isEmpty());
		Assert.Equal(1, GoalCounter.Instance.satisfaction);
	}

	[Fact]
	public void Job13_OrderTimeRunsOut_SatisfactionFalls()
	{
		HostSession s = Day(8);
		// Day 8 is a satisfaction-goal day, so an expired order lowers satisfaction.
		Assert.Equal(GameManager.GameType.Satisfaction, GameManager.Instance.gameType);
		Order o = Ready(s);
		int before = GoalCounter.Instance.satisfaction;
		for (int i = 0; i < 100 && o.activated; i++) s.Run("wait 0.5");
		// Another order may run out in the same half second.
		int fall = before - GoalCounter.Instance.satisfaction;
		Assert.True(fall > 0 && fall % 10 == 0);
		Assert.False(GameUI.Instance.noCustomerOut);
		Assert.True(Logged("sound orderWrong"));
		// Once gone the customer is hidden, even if a new one is sent to the slot at once.
		Buddy b = BuddyManager.Instance.buddies[o.orderId];
		// Steps one frame at a time, up to 300 frames, until the buddy's object is inactive.
		for (int i = 0; i < 300 && b.gameObject.activeSelf; i++) s.Frames(1);
		Assert.False(b.gameObject.activeSelf);
	}

	[Fact]
	public void Job14_Pause_ResumeTogglesBackgroundRetryHome()
	{
		HostSession s = Day(1);
		s.Play("tap Pause;wait 2");
		Assert.True(Shown("PauseUI") && GameUI.paused);
		Assert.Equal("- Day 1 -", Get<Text>("PauseDay").text);
		string time = GameTimer.Instance.label.text;
		s.Play("tap PauseMusic;tap PauseSound;wait 2");
		Assert.False(PrefManager.musicEnabled || PrefManager.soundEnabled);
		// The timer label must not change while paused.
		Assert.Equal(time, GameTimer.Instance.label.text);
		s.Play("tap PauseSound;tap PauseMusic;tap PauseContinue;wait 2");
		Assert.True(GameUI.Instance.isRunning() && !GameUI.paused && Shown("GameUI"));
		// Sending the app to the background pauses it just as the Pause button does.
		s.Play("wait 1;background");
		Assert.True(Shown("PauseUI") && GameUI.paused);
		s.Play("foreground;wait 1;tap PauseRetry;wait 5");
		Assert.True(GameUI.Instance.isRunning() && !Shown("PauseUI"));
		Assert.StartsWith("1:5", Get<Text>("GameTimerLabel").text);
		s.Play("tap Pause;wait 2;tap PauseHome;wait 3");
		Assert.True(Home());
		// Going home from an unfinished day banks no money.
		Assert.Equal(0, PrefManager.Instance.totalMoney);
	}

	[Fact]
	public void Job15_WinADay_ShopTutorialVideoNotReadyNewItem()
	{
		HostSession s = Day(1, "shopTutoPassed=0");
		Win(s);
		int gain = GameManager.gameGain;
		Assert.Equal(gain, PrefManager.Instance.totalMoney);
		Assert.Equal(gain.ToString(), Get<Text>("GoodJobTotal").text);
		Assert.Contains("topDayPlayed=2", Saved());
		Assert.True(PrefManager.Instance.daysMaxStars[1] >= 1);
		Assert.True(Get<MenuButton2D>("GoodJobShop").activated && !Get<MenuButton2D>("GoodJobContinue").activated);
		Assert.Contains("arrow pointing at GoodJobShop", s.Run("screen"));
		s.Play("tap GoodJobShop;wait 3;tap ShopBase02;wait 2;tap ShopBack;wait 3");
		Assert.Equal(1, PrefManager.Instance.itemsLevel[(int)I.Base02]);
		// The Base02 upgrade is expected to cost 100; a gain of 130 would leave 30.
		Assert.Equal(System.Math.Max(gain, 100) - 100, PrefManager.Instance.totalMoney);
		Assert.Contains("shopTutoPassed=1", Saved());
		Assert.True(Shown("GoodJobUI") && !Shown("GoodJobArrow"));
		// With "ads none" no video is ready, so GoodJobAds leads to a fail popup that is dismissed
		// before continuing.
		s.Play("ads none;tap GoodJobAds;wait 1;tap GoodJobFailOk;wait 1;tap GoodJobContinue;wait 3");
		Assert.True(Shown("NewItemUI"));
		Assert.Equal(2, GameManager.currentDay);
		s.Play("tap NewItemContinue;wait 4");
		Assert.True(GameUI.Instance.isRunning());
	}

	[Fact]
	public void Job15_WinTheLastDay_RatePromptDoubleGainEnd()
	{
		HostSession s = Day(359, "goodJobNum=4");
		// A goal of 1 makes the last day short. ServeNext serves one order before Win waits for
		// the win screen.
		GameManager.goal = 1;
		ServeNext(s);
		Win(s);
		Assert.True(Shown("RatePopup"));
		// While RatePopup is open, a tap behind it returns this message instead of pressing the
		// button.
		Assert.Equal("GoodJobContinue is behind a popup", s.Run("tap GoodJobContinue"));
		s.Play("tap RateNo;wait 1");
		// The money rise happens after the day is banked. The ad reward then adds gain to
		// totalMoney once more and doubles gameGain. With banked 500 and gain 320, the total
		// becomes 820 and gameGain 640.
		GameManager.gameMoney += 300;
		int banked = PrefManager.Instance.totalMoney, gain = GameManager.gameGain;
		s.Play("ads ready;tap GoodJobAds;wait 1;tap GoodJobAdsYes;wait 2");
		Assert.Equal(banked + gain, PrefManager.Instance.totalMoney);
		Assert.Equal(2 * gain, GameManager.gameGain);
		Assert.Equal((2 * gain).ToString(), Get<Text>("GoodJobTotal").text);
		Assert.False(Get<MenuButton2D>("GoodJobAds").activated);
		s.Play("tap GoodJobContinue;wait 3");
		Assert.True(Shown("EndGameUI"));
		s.Play("tap EndGameHome;wait 3");
		Assert.True(Home());
	}

	[Fact]
	public void Job16_LoseADay_MoreTimeByVideoNotReadyShopRetryHome()
	{
		HostSession s = Day(1);
		s.Play("wait 125");
		Assert.True(Shown("BadJobUI"));
		// The video reward adds time: the game runs again and the timer has time left, until
		// BadJobUI shows again within 35 seconds.
		s.Play("tap BadJobAds;wait 1;tap BadJobAdsYes;wait 3");
		Assert.True(GameUI.Instance.isRunning() && GameTimer.Instance.isTimeLeft());
		s.Play("wait 35");
		Assert.True(Shown("BadJobUI"));
		s.Play("ads none;tap BadJobAds;wait 1");
		Assert.True(Shown("BadJobFailPopup"));
		s.Play("tap BadJobFailOk;wait 1;tap BadJobShop;wait 3");
		Assert.True(Shown("ShopUI"));
		s.Play("tap ShopBack;wait 3;tap BadJobRetry;wait 4");
		Assert.True(GameUI.Instance.isRunning());
		// Retry restarts the day's timer at 1:5x.
		Assert.StartsWith("1:5", Get<Text>("GameTimerLabel").text);
		s.Play("wait 125;tap BadJobHome;wait 3");
		Assert.True(Home());
	}

	[Fact]
	public void Job17_Shop_BuyLockedMaxedVideoCoinsNoMoney()
	{
		HostSession s = Day(1, "currentMoney=150\nitemsLevel.3=4");
		s.Play("wait 125;tap BadJobShop;wait 3");
		int price = ItemsManager.getCupcakePrice(Any.ToList());
		s.Play("tap ShopBase02;wait 1");
		// Buying the first Base02 level takes 100 of the 150 and raises the price of the Any
		// cupcake by 2.
		Assert.Equal(50, PrefManager.Instance.totalMoney);
		Assert.Equal(1, PrefManager.Instance.itemsLevel[(int)I.Base02]);
		Assert.Equal(price + 2, ItemsManager.getCupcakePrice(Any.ToList()));
		s.Play("tap ShopBase01;wait 1");
		Assert.Equal(-1, PrefManager.Instance.itemsLevel[(int)I.Base01]);
		Assert.False(Get<Button>("ShopCake01").interactable);
		// The video offer on ShopFrosting01 brings the money back to 150.
		s.Play("tap ShopFrosting01;wait 1;tap ShopVideoYes;wait 1");
		Assert.Equal(150, PrefManager.Instance.totalMoney);
		s.Play("ads none;tap ShopBase02;wait 1");
		// The next Base02 level costs more than the 150 held, so the money popup shows.
		Assert.True(Shown("ShopMoneyPopup"));
		s.Play("tap ShopMoneyOk;wait 1;tap ShopBack;wait 3");
		Assert.True(Shown("BadJobUI"));
	}
}
