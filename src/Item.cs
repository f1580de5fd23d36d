/*
 * Defines the cake item catalogue: 18 types in six ranks of three consecutive values each, so a
 * type's rank is its value divided by three. Each Item component carries its type and can be moved
 * to the always-in-front sorting layer.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    public enum Rank
    {
        None = -1,
        Bases = 0,
        Cakes = 1,
        Frostings = 2,
        Creams = 3,
        Flakes = 4,
        Toppings = 5
    }
    public enum Type
    {
        None = -1,
        Base01 = 0,
        Base02 = 1,
        Base03 = 2,
        Cake01 = 3,
        Cake02 = 4,
        Cake03 = 5,
        Frosting01 = 6,
        Frosting02 = 7,
        Frosting03 = 8,
        Cream01 = 9,
        Cream02 = 10,
        Cream03 = 11,
        Flakes01 = 12,
        Flakes02 = 13,
        Flakes03 = 14,
        Topping01 = 15,
        Topping02 = 16,
        Topping03 = 17
    }

    public const int TOTAL_ITEMS = 18;
    public static readonly int[] heights = new int[] { 15, 0, 44, 0, 18, -25, 24, 0, 0, -28, 0, 0 };

    public Type type = Type.None;
    public bool alternate = false;

    public static Rank getRank(Type type)
    {
        return getRank((int)type);
    }
    public static Rank getRank(int type)
    {
        if (type == (int)Type.None)
            return Rank.None;
        // For example, Cake02 (4) gives 4 / 3 = 1, which is Cakes. None is handled first because
        // integer division turns -1 into 0, which is Bases.
        return (Rank)(type / 3);
    }

    public void setInFront()
    {
        SpriteRenderer spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        spriteRenderer.sortingLayerName = "AlwaysInFront";
    }
}
