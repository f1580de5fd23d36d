/*
 * Keeps per-type item state in static arrays indexed by Item.Type. In itemsLevel, -1 means locked.
 * enabledItems holds the derived flags, and unlock days and prices are indexed by rank and level.
 * initItemsForGame derives levels from saved levels and the current day, and unlockBaseItems
 * pushes the flags onto the base item objects. setActivated and setItemActive choose which items
 * accept input, limiting the tutorial to one. Static helpers price cupcakes, check whether any
 * upgrade is affordable and count the days until the next unlock.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemsManager : MonoBehaviour
{
    private static ItemsManager _instance = null;
    public static ItemsManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(ItemsManager)) as ItemsManager;
            }
            return _instance;
        }
    }

    public Item[] items;
    public BaseItem[] baseItems;

    public static bool[] enabledItems = new bool[Item.TOTAL_ITEMS];

    /// <summary>
    /// These starter types are given level 0 and saved on first use, whatever their unlock day.
    /// </summary>
    public static readonly List<Item.Type> unlockedItems = new List<Item.Type> {
        Item.Type.Base02,
        Item.Type.Cake01,
        Item.Type.Frosting01
    };

    public const int ITEM_LEVEL_MAX = 4;
    /// <summary>
    /// Default levels: 0 for owned, -1 for locked. initItems keeps the higher of this value and the
    /// saved level.
    /// </summary>
    public static int[] itemsLevel = new int[] { -1, 0, -1, 0, -1, -1, 0, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };

    // [item rank, item level]
    public static readonly int[,] itemSellPrice = new int[,] {
        { 2, 4, 7, 12, 16 },
        { 3, 5, 9, 15, 20 },
        { 1, 3, 5, 8, 12 },
        { 2, 5, 9, 15, 20 },
        { 1, 3, 6, 10, 15 },
        { 3, 8, 13, 20, 24 }
    };
    // [item rank, item level]
    public static readonly int[,] itemBuyPrice = new int[,] {
        { 100, 1000, 10000, 25000 },
        { 150, 1500, 15000, 25000 },
        { 75, 1250, 12500, 25000 },
        { 80, 1400, 13000, 30000 },
        { 200, 1250, 12500, 30000 },
        { 350, 1750, 18000, 40000 }
    };
    // [id]
    public static readonly int[] itemUnlockingDay = new int[] { 14, 0, 64, 0, 20, 74, 0, 84, 27, 2, 35, 94, 5, 104, 44, 9, 54, 114 };

    /// <summary>
    /// The single item allowed during the tutorial, so setActivated can re-enable only that one.
    /// </summary>
    private int tutoItemEnabled = -1;

    public static void initItems()
    {
        for (int i = 0; i < Item.TOTAL_ITEMS; i++)
        {
            itemsLevel[i] = Mathf.Max(PrefManager.Instance.getItemLevel(i), itemsLevel[i]);
            enabledItems[i] = PrefManager.Instance.getItemLevel(i) >= 0 || itemsLevel[i] >= 0 || (GameManager.Instance.cheat && GameManager.Instance.unlockAllItems);
        }
    }

    public static void initItemsForGame()
    {
        for (int i = 0; i < Item.TOTAL_ITEMS; i++)
        {
            int itemLevel = PrefManager.Instance.getItemLevel(i);

            // Items whose unlock day has not been reached stay locked for this game even if a
            // level is saved. On day 20, index 4 (unlock day 20) is open and index 8 (unlock day
            // 27) is set to -1.
            if (itemUnlockingDay[i] <= GameManager.currentDay)
            {
                itemsLevel[i] = (itemLevel < 0 ? 0 : itemLevel);
            }
            else
            {
                itemsLevel[i] = -1;
            }

            enabledItems[i] = itemsLevel[i] >= 0 || (GameManager.Instance.cheat && GameManager.Instance.unlockAllItems);

            // The check uses the saved level read above, so a starter type is written to
            // preferences only once.
            if (itemLevel < 0 && unlockedItems.Contains((Item.Type)i))
            {
                PrefManager.Instance.setItemLevel(i, 0);
                itemsLevel[i] = 0;
                enabledItems[i] = true;
            }
        }
    }

    #region Item State
    public void unlockBaseItems()
    {
        for (int i = 0; i < Item.TOTAL_ITEMS; i++)
        {
            baseItems[i].setEnabled(enabledItems[i]);
        }
    }
    /// <summary>
    /// All items are disabled first, so exactly the listed types end up enabled.
    /// </summary>
    public void unlockBaseItems(List<Item.Type> types)
    {
        for (int i = 0; i < Item.TOTAL_ITEMS; i++)
        {
            baseItems[i].setEnabled(false);
        }

        for (int i = 0; i < types.Count; i++)
        {
            baseItems[(int)types[i]].setEnabled(true);
        }
    }
    #endregion

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }
    public void setActivated(bool active)
    {
        for (int i = 0; i < Item.TOTAL_ITEMS; i++)
        {
            // Outside the tutorial, or once it has unlocked all items, every item follows active;
            // otherwise only tutoItemEnabled can be activated.
            if (!GameUI.trainingMode || TutoManager.allItemsUnlocked)
            {
                baseItems[i].setActivated(active);
            }
            else
            {
                baseItems[i].setActivated(active && tutoItemEnabled == i);
            }
        }
    }

    public void setItemActive(int id)
    {
        tutoItemEnabled = id;
        for (int i = 0; i < Item.TOTAL_ITEMS; i++)
        {
            baseItems[i].setActivated(i == id);
        }
    }
    public void setAllItemActivated(bool active)
    {
        for (int i = 0; i < Item.TOTAL_ITEMS; i++)
        {
            baseItems[i].setActivated(active);
        }
    }

    // return the enabled items of a rank
    public List<Item.Type> getRankItems(Item.Rank rank)
    {
        // rank * 3 is the first type of the rank; Creams (3) covers indices 9 to 11.
        int bitemId = (int)rank * 3;
        List<Item.Type> list = new List<Item.Type>();

        for (int i = 0; i < 3; i++)
        {
            if (enabledItems[bitemId + i])
            {
                list.Add(baseItems[bitemId + i].type);
            }
        }
        return list;
    }

    // upgrade an item
    public static void upgradeItem(int id)
    {
        // Increments both the in-game level and the saved level.
        itemsLevel[id]++;
        PrefManager.Instance.itemsLevel[id] = itemsLevel[id];
    }

    public static int getCupcakePrice(List<Item.Type> types)
    {
        int sum = 0;
        foreach (Item.Type type in types)
        {
            int rank = (int)Item.getRank(type);
            // Locked levels clamp to 0 and the tutorial always prices at level 0. Cake01 at level
            // 2 plus Base02 at level 0 gives itemSellPrice[1,2] + itemSellPrice[0,0] = 9 + 2 = 11.
            int itemLevel = GameUI.trainingMode ? 0 : Mathf.Clamp(itemsLevel[(int)type], 0, int.MaxValue);
            sum += itemSellPrice[rank, itemLevel];
        }
        return sum;
    }

    public static bool hasNewItem(int day)
    {
        for (int i = 0; i < itemUnlockingDay.Length; i++)
        {
            if (itemUnlockingDay[i] == day)
            {
                return true;
            }
        }
        return false;
    }
    public static Item.Type getNewItem(int day)
    {
        for (int i = 0; i < itemUnlockingDay.Length; i++)
        {
            // Returns the lowest matching index. Several types unlock on day 0, so day 0 gives
            // Base02.
            if (itemUnlockingDay[i] == day)
            {
                return (Item.Type)i;
            }
        }
        return Item.Type.None;
    }

    public static bool isBuyPossible()
    {
        int money = PrefManager.Instance.totalMoney;
        for (int i = 0; i < Item.TOTAL_ITEMS; i++)
        {
            int level = PrefManager.Instance.itemsLevel[i];
            int rank = (int)Item.getRank(i);
            // Only owned items below level 4 can be upgraded, and the buy price is looked up by
            // current level. A Frosting at level 1 needs 1250.
            if (level >= 0 && level < 4 && money >= itemBuyPrice[rank, level])
            {
                return true;
            }
        }
        return false;
    }

    public static int getNextItemDay(int day)
    {
        int itemDay = GameManager.Instance.dayMax;
        for (int i = 0; i < Item.TOTAL_ITEMS; i++)
        {
            int unlockDay = itemUnlockingDay[i];
            // Picks the earliest unlock day after day among items still locked in preferences,
            // using dayMax as the "none" marker. With day 10 and the earliest such unlock on day
            // 14, the result is 14 - 10 - 1 = 3; with none, it is -1.
            if (PrefManager.Instance.itemsLevel[i] < 0 && unlockDay > day && unlockDay < itemDay)
            {
                itemDay = unlockDay;
            }
        }
        return itemDay == GameManager.Instance.dayMax ? -1 : itemDay - day - 1;
    }
}
