/// <summary>
/// The stacking rules of the crafting cake, in the rank order of the order structures
/// (OrderGenerator): a base on an empty cupcake, then a cake, then at most one layer of each higher
/// rank, going up.
/// </summary>
public static class CraftingManager
{
	public static bool validateItemAdd(Item.Type type, Cupcake cupcake)
	{
		Item.Rank rank = Item.getRank(type);
		if (cupcake.isEmpty()) return rank == Item.Rank.Bases;
		if (cupcake.contains(rank)) return false;

		Item.Rank last = Item.getRank(cupcake.lastItem);
		if (last == Item.Rank.Bases) return rank == Item.Rank.Cakes;

		// Flakes may still come after a topping: Cupcake.addFlakes puts them under it.
		return rank > last || (rank == Item.Rank.Flakes && last == Item.Rank.Toppings);
	}
}
