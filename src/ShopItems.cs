/*
 * Fills the shop slots from ItemsManager's stored levels and prices, and switches all slot buttons
 * on or off together.
 */
using UnityEngine;

public class ShopItems : MonoBehaviour {

    public ShopItem[] items;
    
    public void init() {
        ItemsManager.initItems();
        
        foreach (ShopItem item in items) {
            int curItem = (int)item.item;
            refreshItem(curItem);
        }
    }
    
    public void setActivated(bool active) {
        foreach (ShopItem item in items) {
            item.setActivated(active);
        }
    }
    
    /// <summary>
    /// The item id is used as an index into both itemsLevel and items, so items[i] must hold the
    /// slot whose item type casts to i.
    /// </summary>
    public void refreshItem(int id) {
        var level = ItemsManager.itemsLevel[id];
        
        items[id].level = level;
        
        // At level 4 the price is left as it was, since the slot hides it. A locked level of -1 is
        // clamped to 0, so it shows the level-0 buy price.
        if (level < 4) {
            items[id].price = ItemsManager.itemBuyPrice[(int)Item.getRank(items[id].item),
                        Mathf.Clamp(level, 0, int.MaxValue)];
        }
    }
}
