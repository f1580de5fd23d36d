using UnityEngine;
using Xunit;
using static HostFixture;

// The day 0 tutorial's trash hint (issue 5): the trash stays shut until a wrong serve from crafting
// opens it and points the arrow there; trashing points the arrow back at the order.
public class TutoTests
{
	// Day 0 from Home: the guided cupcake served, a Base02 put on the station for the free order.
	const string FirstOrderServed = "wait 3;tap Play;wait 8;drag ShelfBase02 Crafting;drag ShelfCake01 Crafting;"
		+ "drag ShelfFrosting01 Crafting;drag CraftingCake Order#0;wait 10;drag ShelfBase02 Crafting;";

	[Fact]
	public void WrongServeOpensTheTrash_TrashingPointsBack()
	{
		HostSession s = Start();
		s.Play(FirstOrderServed + "drag CraftingCake Trash");
		Assert.Equal(1, CraftingCake.Instance.length);
		Transform arrow = TutoManager.Instance.arrow.transform;
		s.Play("drag CraftingCake Order#1");
		Assert.Equal(HostSession.Find("Trash").transform.position, arrow.position);
		s.Play("drag CraftingCake Trash");
		Assert.True(CraftingCake.Instance.isEmpty());
		Assert.Equal(HostSession.Find("Order#1").transform.position, arrow.position);
	}

	// Issue 10.1: once the order the arrow would go back to is served, trashing no longer points there.
	[Fact]
	public void ServedOrderIsNoLongerPointedBackTo()
	{
		HostSession s = Start();
		s.Play(FirstOrderServed + "drag CraftingCake Order#1;drag ShelfCake01 Crafting;drag CraftingCake Order#1;"
			+ "wait 10;drag ShelfBase02 Crafting;drag CraftingCake Trash");
		Assert.True(CraftingCake.Instance.isEmpty());
		Assert.Equal(HostSession.Find("Vitrine#0").transform.position, TutoManager.Instance.arrow.transform.position);
	}
}
