/*
 * Drives the game's components directly and checks the timer, the goal and star counters, the
 * rules for stacking cupcake layers, shelf locking, and a customer's arrival and departure. Run
 * advances the engine loop by fixed 1/30 s frames. Add and Off create a component on a new object,
 * and Off keeps that object inactive. Day puts the shared GameManager on a given day. The game
 * keeps statics such as GameUI.paused and GameManager.currentDay, so each test starts with
 * EngineLoop.Reset and sets the statics it relies on.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Rules of the HUD counters, the crafting stack and the customers (issue 5).
public class GameplayTests {

	/// <summary>
	/// Each frame is 1/30 s of game time, so Run(30) is one second and Run(45) is 1.5 s.
	/// </summary>
	static void Run(int frames) { for(int i = 0; i < frames; i++) EngineLoop.Frame(1 / 30f); }

	static T Add<T>(string name = "o") where T : Component { return new GameObject(name).AddComponent<T>(); }

	// Added to an inactive object: never woken, so only the fields the test sets are used.
	static T Off<T>(string name = "o") where T : Component {
		// The object is turned off before AddComponent, so the component's wake-up code does not
		// run on the defaults.
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	static GameManager Day(int day) {
		// An existing GameManager is reused, so the counters keep reading the same
		// GameManager.Instance when Day is called again in one test.
		GameManager gm = GameManager.Instance ?? Add<GameManager>();
		gm.maxCustomers = new int[0];
		// currentDay is static and must be set before initDay, which picks the game type from it:
		// the calls in the goal test show day 1 as customers, day 2 as satisfaction and day 3 as
		// money.
		GameManager.currentDay = day;
		gm.initDay();
		return gm;
	}

	/// <summary>
	/// The timer counts only after start or resume and only while not paused. Its label drops the
	/// fraction of a second, and onTimerEnds is raised once, on the frame after the label reaches
	/// 0:00.
	/// </summary>
	[Fact]
	public void TimerStopsAtZeroOnceHoldsWhilePausedAndResumesAfterAddTime() {
		EngineLoop.Reset();
		GameUI.paused = false;
		Add<SoundManager>().timerSounds = new RefAudioClip[0];
		GameTimer t = Add<GameTimer>();
		t.label = Add<Text>();
		int ends = 0;
		t.onTimerEnds += () => ends++;
		t.setTimer(2);
		// setTimer only sets the shown value, so the label still reads 0:02 after a second.
		Run(30);
		Assert.Equal("0:02", t.label.text);
		t.start(2);
		GameUI.paused = true;
		Run(90);
		Assert.Equal("0:02", t.label.text);
		GameUI.paused = false;
		// 1.5 s of the 2 s leaves 0.5 s, which the label shows as 0:00, yet the end has not been
		// raised.
		Run(45);
		Assert.Equal("0:00", t.label.text);
		Assert.Equal(0, ends);
		Run(30);
		Assert.Equal(1, ends);
		Assert.False(t.isTimeLeft());
		// After the end the timer stays stopped: the 30 added seconds show but do not count down
		// until resume.
		t.addTime(30);
		Run(30);
		Assert.Equal("0:30", t.label.text);
		t.resume();
		// 31 frames is about 1.03 s, and 30 - 1.03 = 28.97 is shown as 0:28.
		Run(31);
		Assert.Equal("0:28", t.label.text);
		Assert.Equal(1, ends);
		// Stopping before the end raises nothing, even after 40 frames pass the 1 s.
		t.start(1);
		t.stop();
		Run(40);
		Assert.Equal(1, ends);
	}

	[Fact]
	public void GoalIsReachedOrLeftPerGameType() {
		EngineLoop.Reset();
		GoalCounter g = Add<GoalCounter>();
		g.label = Add<Text>();
		g.bar = Add<Image>();
		g.icon = Add<Image>();
		g.sprites = new Sprite[3];

		Day(1); // customers, from 0
		g.init();
		Assert.Equal(GameManager.GameType.Customers, GameManager.Instance.gameType);
		// goal - 1 orders of one customer each still leave the goal open, and the next order
		// closes it.
		for(int i = 1; i < GameManager.goal; i++) g.validateOrder(1);
		Assert.True(g.isGoalLeft());
		g.validateOrder(1);
		Assert.False(g.isGoalLeft());
		Assert.Equal(GameManager.goal + "/" + GameManager.goal, g.label.text);

		Day(2); // satisfaction, from half the goal, and points can be lost again
		g.init();
		Assert.Equal(GameManager.goal / 2, g.satisfaction);
		// This raises satisfaction to exactly the goal, whatever half the goal rounded to.
		g.satisfaction += GameManager.goal - g.satisfaction;
		Assert.False(g.isGoalLeft());
		// Adding satisfactionFail takes the counter back below the goal, so a reached satisfaction
		// goal can be lost again.
		g.satisfaction += GameManager.Instance.satisfactionFail;
		Assert.True(g.isGoalLeft());

		Day(3); // money, from 0
		g.init();
		// On a money day validateOrder adds the amount given, so goal - 1 and then 1 reach the
		// goal exactly.
		g.validateOrder(GameManager.goal - 1);
		Assert.True(g.isGoalLeft());
		g.validateOrder(1);
		Assert.False(g.isGoalLeft());
	}

	[Fact]
	public void StarsCountAgainstTheStarGoals() {
		EngineLoop.Reset();
		GameObject credit = new GameObject("credit");
		// The credit's text sits on a child Text2D, so the test finds it with
		// GetComponentInChildren.
		Add<Text2D>().transform.SetParent(credit.transform);
		MoneyCounter m = Add<MoneyCounter>();
		m.credit = credit.AddComponent<MoneyCredit>();
		GameManager.starGoal1 = 100;
		GameManager.starGoal2 = 130;
		GameManager.starGoal3 = 150;
		m.init();
		// Each threshold is inclusive: with goals 100, 130 and 150, a money value of 99 gives 0
		// stars, 100 gives 1, 129 gives 1, 130 gives 2 and 150 gives 3.
		int[] stars = new[] { 0, 99, 100, 129, 130, 149, 150, 900 }.Select(v => { m.money = v; return m.getStars(); }).ToArray();
		Assert.Equal(new[] { 0, 0, 1, 1, 2, 2, 3, 3 }, stars);
		// Setting money also updates the credit label, which shows the last value set, 900.
		Assert.Equal("900", credit.GetComponentInChildren<Text>().text);
	}

	[Fact]
	public void LayersStackBaseCakeThenOneOfEachHigherRankWithFlakesUnderATopping() {
		EngineLoop.Reset();
		Cupcake cake = Add<Cupcake>();
		bool add(params Item.Type[] t) {
			// All but the last type become the cake's existing layers, and the last type is the
			// one offered to validateItemAdd.
			cake.types = t.Take(t.Length - 1).ToList();
			return CraftingManager.validateItemAdd(t[t.Length - 1], cake);
		}
		const Item.Type B = Item.Type.Base01, C = Item.Type.Cake02, F = Item.Type.Frosting01, Cr = Item.Type.Cream01,
			Fl = Item.Type.Flakes03, T = Item.Type.Topping02;
		Assert.True(add(B));
		Assert.True(add(B, C));
		Assert.True(add(B, C, F, Cr, Fl, T));
		// Frosting and cream may be skipped, so a topping may follow the cake directly.
		Assert.True(add(B, C, T));
		// Flakes may still be added after a topping, which puts them under it.
		Assert.True(add(B, C, Cr, T, Fl));
		// The first layer must be a base, a second base or cake is refused, and frosting needs a
		// cake below it.
		Assert.False(add(C));
		Assert.False(add(B, Item.Type.Base02));
		Assert.False(add(B, F));
		Assert.False(add(B, C, Item.Type.Cake01));
		// Ranks only rise: frosting after cream, cream after a topping, and a second flakes are
		// all refused.
		Assert.False(add(B, C, Cr, F));
		Assert.False(add(B, C, T, Cr));
		Assert.False(add(B, C, Fl, T, Item.Type.Flakes01));
	}

	[Fact]
	public void LockedShelfTakesNoInput() {
		EngineLoop.Reset();
		GameObject go = new GameObject("shelf");
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		BaseItem shelf = go.AddComponent<BaseItem>();
		shelf.lockIcon = new GameObject("lock");
		// Activating a disabled shelf keeps its collider off and its lock icon shown, and enabling
		// it first lets activation turn the collider on and hide the lock.
		shelf.setEnabled(false);
		shelf.setActivated(true);
		Assert.False(box.enabled);
		Assert.True(shelf.lockIcon.activeSelf);
		shelf.setEnabled(true);
		shelf.setActivated(true);
		Assert.True(box.enabled);
		Assert.False(shelf.lockIcon.activeSelf);
	}

	[Fact]
	public void CustomerShowsItsOrderOnArrivalAndFreesTheSlotOnceGone() {
		EngineLoop.Reset();
		// A new temp file gives the saved preferences an empty start.
		Environment.SetEnvironmentVariable("PLAYER_PREFS_FILE", Path.GetTempFileName());
		GameUI.trainingMode = true;
		Add<GameManager>();
		Add<SoundManager>().orderIn = new RefAudioClip { name = "orderIn" };
		Add<SoundEventManager>();
		BuddyManager bm = Add<BuddyManager>();
		bm.looks = new Sprite[1];
		Buddy buddy = Add<Buddy>();
		buddy.sprite = buddy.gameObject.AddComponent<SpriteRenderer>();
		buddy.endPos = 100;
		bm.buddies = new[] { buddy };
		Order order = Off<Order>("Order#0");
		order.background = new GameObject("bg", typeof(RectTransform)).AddComponent<TweenControllerUI>();
		order.timer = Off<OrderTimer>();
		order.smiley = Off<OrderSmiley>();
		order.content = Off<TweenScaleUI>();
		OrderManager om = Off<OrderManager>();
		om.orders = new[] { order };
		// Turning the manager on runs its wake-up code with the orders set above, and turning it
		// off again keeps it from updating on later frames.
		om.gameObject.SetActive(true);
		om.gameObject.SetActive(false);
		bm.clear();

		// The order is counted and the buddy is marked taken on the call itself, before any frame
		// passes.
		bm.showRandomBuddy(0, 0.5f);
		Assert.Equal(1, om.orderShown);
		Assert.False(buddy.available);
		Run(30);
		// While paused the buddy stays on its way in and the arrival sound is not played, even
		// after 2 s.
		bm.pauseBuddies();
		Run(60);
		Assert.True(buddy.isMovingIn());
		Assert.DoesNotContain("sound orderIn", EngineLoop.log);
		bm.resumeBuddies();
		// About 1.53 s more brings it to endPos 100, and the arrival plays orderIn and shows the
		// order's background.
		Run(46);
		Assert.False(buddy.isMovingIn());
		Assert.Equal(100, buddy.transform.localPosition.x);
		Assert.Contains("sound orderIn", EngineLoop.log);
		Assert.True(order.background.gameObject.activeSelf);

		// 40 frames after goOut the buddy is still taken. By 50 frames it is free and inactive,
		// and its order slot is released.
		buddy.goOut();
		Run(40);
		Assert.False(buddy.available);
		Run(10);
		Assert.True(buddy.available);
		Assert.False(buddy.gameObject.activeSelf);
		Assert.Equal(0, om.orderShown);
		// trainingMode is static, so it is set back for the tests that follow.
		GameUI.trainingMode = false;
	}
}
