/*
 * Replays cases that once ended a day or served a cupcake wrongly, each through a fresh host. Day
 * starts the menus, loads the Game scene on day 3, and optionally makes orders ask for set
 * cupcakes. EndDay then forces the day's money, tips, money counter and satisfaction and waits
 * long enough for the day to end. The tests check the end screens, the saved preference text, and
 * how many day 3 wins were logged through Wins.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static HostFixture;

// The slips of issues 7 and 10 that gave wrong results, each played through the host.
public class SlipTests
{
	// Day 3 is a money day with no new item; the level selector loads it the same way. With
	// fixedOrders every order asks for a set cupcake.
	static HostSession Day(string prefs = null, bool fixedOrders = false)
	{
		HostSession s = Start(prefs);
		// A short wait lets the menus start before currentDay is changed and the Game scene is
		// loaded over them.
		s.Play("wait 0.1");
		// setOrderTypes is called before the scene loads, so the day's first orders already use
		// it.
		if (fixedOrders) OrderGenerator.setOrderTypes(100, 100);
		GameManager.currentDay = 3;
		EngineLoop.LoadScene("Game");
		// Six seconds pass before a test acts on the day.
		s.Play("wait 6");
		return s;
	}

	// Lets the running day reach its end with this gain, its goal reached or not.
	static void EndDay(HostSession s, int gain, bool goalReached, float seconds = 125)
	{
		GameManager.gameMoney = gain;
		GameManager.gameTips = 0;
		// The money counter gets the same value as gameMoney, so the end of day reads one gain
		// wherever it looks.
		MoneyCounter.Instance.money = gain;
		// Satisfaction at the goal or at 0 decides whether the goal is counted as reached.
		GoalCounter.Instance.satisfaction = goalReached ? GameManager.goal : 0;
		s.Play("wait " + seconds);
	}

	/// <summary>
	/// Counts one log line per won day 3, so a day that ends twice shows 2.
	/// </summary>
	static int Wins() { return EngineLoop.log.Count(l => l.StartsWith("track game/win/003")); }

	[Fact]
	public void WinningKeepsTheDaysBestStars()
	{
		// Day 3 is already saved at three stars, and a one-star win leaves daysMaxStars.3=3 in
		// place.
		HostSession s = Day("daysMaxStars.3=3\nshopTutoPassed=1\n");
		EndDay(s, GameManager.starGoal1, true);
		Assert.True(GoodJobUI.Instance.visible);
		Assert.Contains("daysMaxStars.3=3", Saved());
		// On a money day, doubling by video runs the result counter on to twice the gain less the goal.
		int score = 2 * GameManager.gameGain - GameManager.goal;
		// For example, a gain of 100 with a goal of 80 runs the counter to 2 * 100 - 80 = 120,
		// while gameScore stays at the gain.
		s.Play("tap GoodJobAds;wait 1;tap GoodJobAdsYes;wait 2");
		Assert.Equal(score.ToString(), UnityEngine.Object.FindObjectOfType<GoodJobUI>().scoreCounter.text);
		Assert.Equal(GameManager.gameGain, GameManager.gameScore);
	}

	[Fact]
	public void AFirstThreeStarWinCountsAsASuperStar()
	{
		HostSession s = Day();
		// With no saved stars, a three-star first win saves superStars=1.
		EndDay(s, GameManager.starGoal3, true);
		Assert.Contains("superStars=1", Saved());
	}

	[Fact]
	public void ShelvesTakeNoDragBeforeTheDayStarts()
	{
		// Day 2 is loaded directly. One second in, the new-item screen is up, and a drag from a
		// shelf leaves the crafting cake empty.
		HostSession s = Start("topDayPlayed=3\n");
		s.Play("wait 0.1");
		GameManager.currentDay = 2;
		EngineLoop.LoadScene("Game");
		s.Play("wait 1;drag ShelfBase03 CraftingCake");
		Assert.True(NewItemUI.Instance.visible);
		Assert.True(CraftingCake.Instance.isEmpty());
	}

	[Fact]
	public void PausedShowcaseCakeIsNotServed_ResumedItIs()
	{
		HostSession s = Day(fixedOrders: true);
		Order o = null;
		// Polls every 0.5 s, up to 60 times, for the first activated order. The test fails with a
		// null order if none appears in that time.
		for (int i = 0; i < 60 && o == null; i++, s.Run("wait 0.5"))
			o = OrderManager.Instance.orders.FirstOrDefault(x => x.activated);
		// The order's types are copied first, and each one is dragged from its shelf, named after
		// the type, onto crafting.
		foreach (Item.Type t in o.types.ToList()) s.Run("drag Shelf" + t + " Crafting");
		string serve = ";drag ShowcaseCake0 " + o.name;
		// The cake is put in the showcase, the game is paused, and then the cake is dragged onto
		// the order. The showcase still holds it, so a paused serve does nothing.
		s.Play("drag CraftingCake Vitrine#0;tap Pause;wait 2" + serve);
		Assert.False(ShowCaseManager.Instance.isEmpty());
		s.Play("tap PauseContinue;wait 2" + serve);
		Assert.True(ShowCaseManager.Instance.isEmpty());
	}

	[Fact]
	public void AnOrderFromTheShowcaseKeepsItsCupcake()
	{
		Day();
		// The slot's list is read and the slot is then cleared, and the list taken still has both
		// layers afterwards.
		ShowCaseManager.Instance.setCupcake(0, new List<Item.Type> { Item.Type.Base02, Item.Type.Cake01 });
		List<Item.Type> order = ShowCaseManager.Instance.getRandomSlot();
		ShowCaseManager.Instance.clearSlot(0);
		Assert.Equal(2, order.Count);
	}

	[Fact]
	public void WithSoundOff_ButtonsActingAfterTheClickSoundStillAct()
	{
		// With sound saved as off, MoreGames still logs its action one second after the tap.
		HostSession s = Start("soundEnabled=0\n");
		s.Play("wait 3;tap MoreGames;wait 1");
		Assert.True(Logged("showMoreGames"));
	}

	[Fact]
	public void ARetriedDayEndsOnce()
	{
		HostSession s = Day();
		// A retry from the pause menu restarts the day, and 8 s let it start again before EndDay.
		s.Play("tap Pause;wait 2;tap PauseRetry;wait 8");
		EndDay(s, 400, true);
		Assert.Equal(1, Wins());
		// A single win is logged, and the saved money is exactly the 400 gained.
		Assert.Contains("currentMoney=400", Saved());
	}

	[Fact]
	public void MoreTimeByVideo_BanksTheDaysMoneyOnce()
	{
		HostSession s = Day();
		// The failed day already saves currentMoney=500 before any extra time is bought.
		EndDay(s, 500, false);
		Assert.True(BadJobUI.Instance.visible);
		Assert.Contains("currentMoney=500", Saved());
		s.Play("tap BadJobAds;wait 1;tap BadJobAdsYes;wait 6");
		// The wait covers the time the video adds plus 10 s, so the extended day can end.
		EndDay(s, 600, true, GameManager.Instance.timeAddedByAds + 10);
		Assert.Equal(1, Wins());
		// One win, and the saved total is 600, not 500 + 600, so the day's money is banked once.
		Assert.Contains("currentMoney=600", Saved());
	}

	[Fact]
	public void EachDayGetsItsOwnNumberOfCustomers()
	{
		Start();
		// Day 60 is set first, so day 0 reading 1 customer shows that it gets its own count and
		// not day 60's.
		GameManager.Instance.setCurrentDay(60);
		GameManager.Instance.setCurrentDay(0);
		Assert.Equal(1, GameManager.currentMaxCustomers);
	}
}
