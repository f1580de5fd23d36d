/*
 * Shop stage. show loads item levels into the slots and writes the credit. Taps on a slot go to
 * itemHandler, which buys the next level when the money covers it. Otherwise it offers a rewarded
 * video or a not-enough-money popup. Credit changes run through a float tween that rewrites the
 * label on every change. On the first visit a tutorial arrow points at one slot, then at the back
 * button. Leaving returns to stageFrom, or reloads the Menus scene when the shop was opened from
 * LevelSelectorTest.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopUI : GameStage {

    public ShopItems items;
    public Text credit;
    public TweenFloat tween;
    public AdsPopup popup;
    public AdsPopup moneyPopup;
    public TutoArrow arrow;
    
    [HideInInspector]
    public GameStage stageFrom;
    
    private static ShopUI _instance = null;
    public static ShopUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(ShopUI)) as ShopUI;
            }
            return _instance;
        }
    }

    #region Methods

    #region Unity
    protected override void Awake() {
        if (_instance == null)
        {
            _instance = this;
        }
        base.Awake();
        
        // Every tween step rewrites the credit label, so setCreditTo only has to start the tween.
        tween.onChange += animCredit;
    }
    
    protected override void Update() {
        base.Update();
    }
    
    private void Start() {
        if (hideOnAwake == false) {
            show(true);
        }
    }
    #endregion

    #region Menu
    public override void show(bool toFront = false) {
		Background.Instance.setBackground(background);
		Background.Instance.show();

        // When the shop is opened from the level selector, the ToonFader is forced opaque before
        // the stage appears.
        if (LevelSelectorTest.gotoShop)
        {
            ToonFader.Instance.setOpaque();
        }
		
        // Always shows to the front, whatever toFront is passed.
        base.show(true);
        ItemsManager.initItems();
        items.init();
        updateCredit();
    }

	public override void hide(bool toFront = false) {
        PluginScript.Instance.hidePub();
        base.hide(toFront);
    }
    
    /// <summary>
    /// Slot buttons follow the stage's activation, so they are locked while it is inactive.
    /// </summary>
    protected override void setActivated(bool active) {
        base.setActivated(active);
        items.setActivated(active);
    }
    
    public override void onResize() {}

    #endregion

    #region Events
    /// <summary>
    /// Back first closes an open popup, and only once that popup is activated. While the tutorial
    /// arrow is visible, back does nothing.
    /// </summary>
    public override void back() {     
        if (popup.visible) {
            if (popup.activated) {
                PluginScript.Instance.track("shop/unityAds/back");
                popup.hide();
            }
        } else if (moneyPopup.visible) {
            if (moneyPopup.activated) {
                moneyPopup.hide();
            }
        } else if (!arrow.visible) {
            returnToPreviousStage();
        }
    }

    public override void buttonsHandler(MenuButton2D button) {
        switch (button.type) {
            case MenuButton2D.Types.Back:
                returnToPreviousStage();
                break;
                
            case MenuButton2D.Types.No:
                PluginScript.Instance.track("shop/unityAds/no");
                popup.hide();
                break;
            
            case MenuButton2D.Types.Yes:
                PluginScript.Instance.track("shop/unityAds/yes");
                // The three ad events are hooked before the video is shown. Both result handlers
                // remove all three, so one video produces exactly one finish or cancel.
                UnityAdsManager.Instance.onFinish += onAdsFinish;
                UnityAdsManager.Instance.onFail += onAdsCancel;
                UnityAdsManager.Instance.onSkip += onAdsCancel;
                VideoReward.Instance.Show(UnityAdsManager.Instance.UnityAdsResult);
                break;
            
            case MenuButton2D.Types.Ok:
                moneyPopup.hide();
                break;
        }
    }
    
    public void itemHandler(ShopItem item) {
        // The first tap during the tutorial hides the arrow. Once its fade ends, the arrow moves
        // to the back button, and all slots are disabled meanwhile.
        if (arrow.visible) {
            arrow.hide();
            arrow.tweenAlpha.onFinish += showArrowAtBack;
            items.setActivated(false);
        }
        int curItem = (int)item.item;
        var level = ItemsManager.itemsLevel[curItem];
        
        // Locked (-1) and fully upgraded (4) items only play the push sound.
        if (level == -1 || level >= 4) {
            SoundManager.Instance.PlaySound(SoundManager.Instance.menuPush);
            return;
        } 
        
        var rank = (int)Item.getRank(item.item);
        // The price is read at the current level, e.g. level 2 uses the rank's column 2 to buy
        // level 3.
        var price = ItemsManager.itemBuyPrice[rank, level];
        
        if (PrefManager.Instance.totalMoney >= price) {
            PluginScript.Instance.track("shop/upgrade/" + item.item.ToString() + "/" + (level+1).ToString());
            
            ItemsManager.upgradeItem(curItem);
            
            // An item bought from level 0 is also marked enabled.
            if (level == 0) {
                ItemsManager.enabledItems[curItem] = true;
            }
            
            // Setting every slot active here also undoes the disable from the tutorial step above.
            items.refreshItem(curItem);
            items.setActivated(true);
            
            // The money is taken after the upgrade, and the credit label animates from its current
            // text to the new total.
            PrefManager.Instance.totalMoney -= price;
            setCreditTo(PrefManager.Instance.totalMoney);
            
            SoundManager.Instance.PlaySound(SoundManager.Instance.shopBuy);
            SoundManager.Instance.PlaySound(SoundManager.Instance.shopUpgrade);


            // The level is read again after the upgrade. Reaching 1 grants one achievement and
            // reaching 4 another. Each static flag is cleared before submitting, so each is sent
            // once while its flag stays false.
            level = ItemsManager.itemsLevel[curItem];
            if (level == 1 && AchievementsManager._betterTaste)
            {
                AchievementsManager._betterTaste = false;
                AchievementsManager.submitAchievement(AchievementsManager.Instance.betterTaste);
            }
            if (level == 4 && AchievementsManager._yummy)
            {
                AchievementsManager._yummy = false;
                AchievementsManager.submitAchievement(AchievementsManager.Instance.yummy);
            }
            if (AchievementsManager._superYummy)
            {
                int nbLevelMaxItem = 0;
                for (int i = 0; i < ItemsManager.Instance.baseItems.Length; i++)
                {
                    if( ItemsManager.itemsLevel[i] == 4 )
                    {
                        nbLevelMaxItem++;
                    }
                }
                // The award comes only when every entry in baseItems has level 4.
                if (nbLevelMaxItem == ItemsManager.Instance.baseItems.Length)
                {
                    AchievementsManager._superYummy = false;
                    AchievementsManager.submitAchievement(AchievementsManager.Instance.superYummy);
                }
            }
        } else if (VideoReward.Instance.IsReady()) {
            PluginScript.Instance.track("shop/unityAds/show");
            popup.title.text = TextManager.translate["res_video"];
            // The %1s placeholder is replaced by the amount a video adds.
            popup.label.text = TextManager.translate["res_watch_video"].Replace("%1s", GameManager.Instance.creditAddedByAds+"");
            popup.show();
        } else {
            moneyPopup.show();
        }
    }
    
    /// <summary>
    /// Does not call the base handler. A transparent ToonFader means the shop has appeared, and any
    /// other state means it has finished hiding.
    /// </summary>
    public override void onFaderFinish() {
        if (ToonFader.Instance.isTransparent()) {
            // Show the pub
            PluginScript.Instance.showPub();
            SoundManager.Instance.PlayMusic(SoundManager.Instance.musicMenus);

            // The tutorial path does not call activate, so only the slot enabled by showArrowTuto
            // takes input.
            if (!PrefManager.Instance.shopTutoPassed.val)
            {
                showArrowTuto();
            }
            else
            {
                activate();
                arrow.visible = false;
            }
            // Marked passed on every appearance, so the tutorial arrow is shown only on the first
            // one.
            PrefManager.Instance.shopTutoPassed.val = true;

        } else {
            // When the shop was opened from LevelSelectorTest, leaving reloads the Menus scene
            // instead of going through nextStage.
            if (stageFrom == LevelSelectorTest.Instance) {
                Application.LoadLevel("Menus");
            } else {
                nextStage();
            }
        }
    }

    /// <summary>
    /// Adds creditAddedByAds to the stored money and animates the label up to the new total.
    /// </summary>
    private void onAdsFinish() {
        PluginScript.Instance.track("shop/unityAds/finish");
        UnityAdsManager.Instance.onFinish -= onAdsFinish;
        UnityAdsManager.Instance.onFail -= onAdsCancel;
        UnityAdsManager.Instance.onSkip -= onAdsCancel;
        popup.hide(true);
        PrefManager.Instance.totalMoney += GameManager.Instance.creditAddedByAds;
        setCreditTo(PrefManager.Instance.totalMoney);
        SoundManager.Instance.PlaySound(SoundManager.Instance.menuCash);
    }
    
    private void onAdsCancel() {
        PluginScript.Instance.track("shop/unityAds/cancel");
        UnityAdsManager.Instance.onFinish -= onAdsFinish;
        UnityAdsManager.Instance.onFail -= onAdsCancel;
        UnityAdsManager.Instance.onSkip -= onAdsCancel;
        popup.hide(true);
    }
    #endregion
    
    #region Custom methods
    /// <summary>
    /// The tween starts from the number currently shown, so the label must hold plain integer text;
    /// updateCredit writes it in show. With a label of 120 and a value of 80, the label counts down
    /// from 120 to 80, rounded at each step.
    /// </summary>
    private void setCreditTo(int value) {
        tween.from = int.Parse(credit.text);
        tween.to = value;
        tween.playForward();
    }
    
    private void animCredit() {
        credit.text = Mathf.RoundToInt(tween.value) + "";
    }
    
    /// <summary>
    /// Points the arrow at the slot at index 1 and enables only that slot's button.
    /// </summary>
    private void showArrowTuto() {
        int item = 1;
        arrow.position = items.items[item].transform.position;
        arrow.show();
        items.items[item].setActivated(true);
    }
    
    /// <summary>
    /// Runs once, when the arrow's hide fade ends. It removes its own subscription, then places the
    /// arrow just below the first button and activates that button alone.
    /// </summary>
    private void showArrowAtBack() {
        arrow.tweenAlpha.onFinish -= showArrowAtBack;
        Vector2 startPosition = buttons[0].transform.position;
        startPosition.y -= 25;
        arrow.position = startPosition;
        arrow.show();
        buttons[0].activate();
    }
    
    /// <summary>
    /// The stage hides to the front with stageFrom as its next stage, while the menu music fades
    /// over one second.
    /// </summary>
    public void returnToPreviousStage() {
        PluginScript.Instance.track("shop/back");
        SoundManager.Instance.PlaySound(SoundManager.Instance.menuBack);
        _nextStage = stageFrom;
        hide(true);
        SoundManager.Instance.StopMusic(SoundManager.Instance.musicMenus, 1);
    }

    public void updateCredit() {
        credit.text = PrefManager.Instance.totalMoney.ToString();
    }
    #endregion
    #endregion
}
