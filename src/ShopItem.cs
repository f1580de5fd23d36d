/*
 * One shop slot. level clamps its input to -1..4. At -1 the slot shows only the lock icon.
 * Otherwise it shows the sell price for the item's rank and level, a fill bar, and the price
 * widgets until the maximum level 4. price only writes the label. setActivated makes the button
 * interactable only below level 4.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour {
    public Item.Type item;

    public Image itemIcon;
    public Image Shadow;
    public Image levelBar;
    public Text priceLabel;
    public Image priceIcon;
    public Image lockIcon;
    public Button button;
    public Text sellLabel;
    
    private int _level = 0;

    private void Awake() {}
    
    public int price {
        set {
            priceLabel.text = value.ToString();
        }
    }

    public int level {
        set {
            // The stored level is clamped, but the fill bar and the max-level check below use the
            // raw value.
            _level = Mathf.Clamp(value, -1, 4);
            
            // lockItem runs first and shows the price widgets again for any unlocked level, so the
            // max-level hide must come after it.
            lockItem(_level == -1);
            if (_level >= 0) {
                sellLabel.text = "" + (ItemsManager.itemSellPrice[(int)Item.getRank(item), _level]);
            }
            
            // 0 gives 0.001 rather than an empty bar. Other levels fill by quarters, e.g. 2 gives
            // 0.5.
            levelBar.fillAmount = value == 0 ? 0.001f : value / 4f;
            
            if (value >= 4) {
                priceIcon.gameObject.SetActive(false);
                priceLabel.gameObject.SetActive(false);
            }
        }
    }

    public void setActivated(bool active) {
        // _level is clamped to at least -1, so the _level > -2 test always holds. A locked slot
        // can still be tapped; ShopUI answers it with a push sound.
        button.interactable = active && _level > -2 && _level < 4;
    }

    private void lockItem(bool b) {
        lockIcon.gameObject.SetActive(b);
        itemIcon.gameObject.SetActive(!b);
        priceLabel.gameObject.SetActive(!b);
        priceIcon.gameObject.SetActive(!b);
        levelBar.gameObject.SetActive(!b);
        sellLabel.gameObject.SetActive(!b);
        if (Shadow != null) {
            Shadow.gameObject.SetActive(!b);
        }
    }
}
