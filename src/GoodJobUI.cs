/*
 * Runs the end-of-day results screen. On show it fills the counters from GameManager's values for
 * the finished day, and once the fader has opened it plays the stars, then slides the buttons in,
 * then runs the first step that applies: the shop tutorial arrow, the rating prompt, the
 * rewarded-video popup, or just activating the screen. A tap or Escape during the stars jumps to
 * the final button state. A completed video doubles coins, tips and gain, banks the extra gain and
 * counts the labels up. Coming back from the shop skips the whole sequence and only reactivates
 * the screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GoodJobUI : GameStage
{
	[Header("Good Job Stage")]
	public Text subTitle;
	public GoodJobStars stars;

	public Text coinCounter;
	public Text tipsCounter;
	public Text moneyCounter;
	public Image resultIcon;
	public Text resultCounter;
	public Text goalCounter;
	
	public Image scoreIcon;
	public Text scoreCounter;
	public Text nextItem;

	/// <summary>
	/// Indexed by (int)GameManager.Instance.gameType, so it needs one sprite for each game type
	/// value.
	/// </summary>
	public Sprite[] sprites;

    public Ask4RatePopup ask4Rate;
	public AdsPopup adsPopup;
    public AdsPopup adsFailPopup;

	public TweenFloat waitTween;
	public TweenFloat gainTween;
	public TweenFloat tipsTween;
	public TweenFloat totalTween;
	public TweenFloat diffTween;

	public TweenScaleUI popAdsBtn;
	public TweenScaleUI popShopAlert;

	/// <summary>
	/// Needs at least three entries: the animation at index 2 is the one whose finish ends the
	/// slide-in.
	/// </summary>
	public TweenPositionUI[] buttonsAnim;

	[Header("Tuto")]
	public MenuButton2D shopBtn;
	public TutoArrow arrow;
	
	/// <summary>
	/// Filled lazily by a scene search, or claimed by the first instance to run Awake.
	/// </summary>
	private static GoodJobUI _instance = null;
	public static GoodJobUI Instance
	{
		get {
			if( _instance == null ) {
				_instance = FindObjectOfType<GoodJobUI>();
			}
			
			return _instance;
		}
	}

	/// <summary>
	/// True only while the stars play after the fader opens; it lets Update skip to the end.
	/// </summary>
	private bool _shortCut = false;
	/// <summary>
	/// Set when show finds the shop was opened from here, so onFaderFinish reactivates the screen
	/// instead of replaying the stars.
	/// </summary>
	private bool _backFromShop = false;
	/// <summary>
	/// Keeps the video button disabled after a reward. Only a fresh show clears it, not a return
	/// from the shop.
	/// </summary>
	private bool _adsUsed = false;

	protected override void Awake()
	{
		if( _instance == null ) {
			_instance = this;
		}
		
		base.Awake();

		// Only gainTween's change is hooked, so onDoubleGainChange also reads the tips, total and
		// diff tweens whenever the gain tween changes.
		waitTween.onFinish += onStarsFinish;
		gainTween.onChange += onDoubleGainChange;
	}

	protected override void Update()
	{
		base.Update();

		if( _shortCut ) {
			if( Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Escape) ) {
				onShortCut();
			}
		}
	}

	void Start()
	{
		if( !hideOnAwake ) {
			show(true);
		}
	}

	public override void show( bool toFront = false )
	{
		Background.Instance.setBackground(background);
		Background.Instance.show();

		// The shop links back through stageFrom; clearing the link here means the next normal show
		// resets stars, buttons and the reward state.
		if( ShopUI.Instance != null && ShopUI.Instance.stageFrom == this ) {
			toFront = false;
			ShopUI.Instance.stageFrom = null;
			
			_backFromShop = true;
		}
		else {
			stars.hideStars();
			
			buttons[2].visible = GameManager.currentDay > 0;
			
			for( int i = 0; i < buttonsAnim.Length; i++ ) {
				buttonsAnim[i].setToStart();
			}

			// 0 means an item unlocks right now and -1 means no further item; any other value is a
			// day count, so 3 turns "%1d" into "3".
			int nextDay = ItemsManager.getNextItemDay(GameManager.currentDay);
			if( nextDay == 0 ) {
				nextItem.text = TextManager.translate["res_nextitemnow"];
			}
			else if( nextDay == -1 ) {
				nextItem.text = string.Empty;
			}
			else {
				nextItem.text = TextManager.translate["res_nextitemday"].Replace("%1d",nextDay.ToString());
			}

			_backFromShop = false;
			_adsUsed = false;
		}
		
		// Counters are filled before base.show so the screen never appears with the previous day's
		// values.
		refreshDatas();
		base.show(toFront);

		refreshShopAlert();

        buttons[1].visible = GameManager.currentDay > 0&& PrefManager.Instance.shopTutoPassed.val;
		refreshAdsButton();

		// The pulse on the video button starts from rest; onButtonsFinish may play it again.
		popAdsBtn.stop();
		popAdsBtn.setToStart();
	}

	public override void hide( bool toFront = false )
	{
		// Removes the banner that onFaderFinish shows with showPub(0).
		PluginScript.Instance.hidePub(0);
        
		base.hide(toFront);
	}

	protected override void setActivated( bool active )
	{	
		base.setActivated(active);
	}

	public override void onResize()
	{
	}

	public override void back()
	{
		// While the tutorial arrow is up, back is ignored so the only way out is the shop button.
		if( arrow.visible) {
			return;
		}

        // Back closes the topmost popup in this order (rating, video offer, failure); home is
        // reached only when none is visible.
        if( ask4Rate.visible) {
			PluginScript.Instance.track("goodjob/ask4rate/back/"+GameManager.currentDay.ToString("D3"));
            ask4Rate.hide(false);
        }
		else if(adsPopup.visible) {
			if( adsPopup.activated ) {
				PluginScript.Instance.track("goodjob/unityAds/back/"+GameManager.currentDay.ToString("D3"));
				adsPopup.hide(false);
			}
			else {
				//	Ne pope pas juste après un ads
				return;
			}
		}
		else if( adsFailPopup.visible ) {
			if( adsFailPopup.activated ) {
				adsFailPopup.hide(false);
			}
		}
		else {
			returnToHome();
		}
	}
	
	public override void buttonsHandler( MenuButton2D button )
	{
		switch( button.type ) {
			case MenuButton2D.Types.Continue:
				PluginScript.Instance.track("goodjob/continue/"+GameManager.currentDay.ToString("D3"));
				continueGame();
				SoundManager.Instance.PlaySound(SoundManager.Instance.menuFront);
				break;
			
			// The offer popup opens only if a video is ready; otherwise the failure popup shows
			// and the button is disabled and reset.
			case MenuButton2D.Types.ContinueAds:
				if( VideoReward.Instance.IsReady() ) {
					PluginScript.Instance.track("goodjob/unityAds/show/"+GameManager.currentDay.ToString("D3"));
					adsPopup.label.text = TextManager.translate["res_goodjobads"];
					adsPopup.show();
				}
				else {
					PluginScript.Instance.track("goodjob/unityAds/notReady/"+GameManager.currentDay.ToString("D3"));
					adsFailPopup.show();
					refreshAdsButton(false);
					popAdsBtn.stop();
					popAdsBtn.setToStart();
				}

				break;

			case MenuButton2D.Types.Home:
				PluginScript.Instance.track("goodjob/home/"+GameManager.currentDay.ToString("D3"));
				returnToHome();
				break;

			case MenuButton2D.Types.Shop:
				deactivate();
				PluginScript.Instance.track("goodjob/shop/"+GameManager.currentDay.ToString("D3"));
				_nextStage = ShopUI.Instance;
				// This link is what lets show recognise the return from the shop.
				ShopUI.Instance.stageFrom = this;
				hide();
				SoundManager.Instance.PlaySound(SoundManager.Instance.menuBack);

				// During the tutorial the player is topped up to the price of itemBuyPrice[0,0] so
				// the first purchase can succeed: with 30 coins and a price of 50 the total
				// becomes 50, while 80 stays 80.
				if( arrow.visible && PrefManager.Instance.totalMoney < ItemsManager.itemBuyPrice[0,0] ) {
					PrefManager.Instance.totalMoney = ItemsManager.itemBuyPrice[0,0];
				}

				break;

            case MenuButton2D.Types.Yes:
				PluginScript.Instance.track("goodjob/ask4rate/yes/"+GameManager.currentDay.ToString("D3"));
                // Yes stops the rating prompt for good; No stops it only if the checkbox was
                // ticked.
                PrefManager.noAsk4Rate = true;
                PluginScript.Instance.rate();
                ask4Rate.hide(false);
                break;
            case MenuButton2D.Types.No:
				PluginScript.Instance.track("goodjob/ask4rate/no/"+GameManager.currentDay.ToString("D3"));
                PrefManager.noAsk4Rate = ask4Rate.selected;
                ask4Rate.hide(false);
                break;
            case MenuButton2D.Types.NoAsk:
                ask4Rate.selected = !ask4Rate.selected;
                break;
	
            case MenuButton2D.Types.NoAds:
				PluginScript.Instance.track("goodjob/unityAds/no/"+GameManager.currentDay.ToString("D3"));
				adsPopup.hide(false);
                break;
            case MenuButton2D.Types.YesAds:
				if( VideoReward.Instance.IsReady() ) {
					PluginScript.Instance.track("goodjob/unityAds/yes/"+GameManager.currentDay.ToString("D3"));
					// Handlers are attached just before the video plays. onAdsFinish and
					// onAdsCancel each detach all three, so they don't pile up over several
					// videos.
					UnityAdsManager.Instance.onFinish += onAdsFinish;
					UnityAdsManager.Instance.onFail += onAdsCancel;
					UnityAdsManager.Instance.onSkip += onAdsCancel;
					VideoReward.Instance.Show(UnityAdsManager.Instance.UnityAdsResult);
				}
				else {
					PluginScript.Instance.track("goodjob/unityAds/notReady/"+GameManager.currentDay.ToString("D3"));
					adsPopup.hide(false);
					adsFailPopup.show();
					refreshAdsButton(false);
					popAdsBtn.stop();
					popAdsBtn.setToStart();
				}

                break;
            case MenuButton2D.Types.Ok:
                adsFailPopup.hide(false);
                break;
		}
	}

	public override void onFaderFinish()
	{
		// Returns at once when this stage's object is inactive.
		if( !this.gameObject.activeSelf ) {
			return;
		}

		// Transparent means the fade-in ended and the screen's sequence starts; otherwise the
		// fade-out ended and control passes on.
		if( ToonFader.Instance.isTransparent() ) {
			PluginScript.Instance.showPub(0);

			if( !_backFromShop ) {
				_shortCut = true;
				stars.setStars(GameManager.gameStars);
				waitTween.setToStart();
				waitTween.playForward();

				SoundManager.Instance.PlaySound(SoundManager.Instance.jingleVictory);
			}
			else {
				activate();
				arrow.visible = false;
			}
		}
		else {
			// Home lives in the "Menus" scene; backFromGame makes HomeUI skip its intro there.
			if( _nextStage == HomeUI.Instance ) {
				HomeUI.backFromGame = true;
				Application.LoadLevel("Menus");
			}
			else {
				nextStage();
			}
		}
	}

	public void returnToHome()
	{
		deactivate();
		_nextStage = HomeUI.Instance;
		hide();
		SoundManager.Instance.PlaySound(SoundManager.Instance.menuBack);
	}

	private void continueGame()
	{
		deactivate();

		GameUI.Instance.reinit();
		// The day is advanced before the checks, so with dayMax 30 finishing day 29 makes it 30
		// and leads to EndGameUI.
		GameManager.currentDay++;

		if( GameManager.currentDay == GameManager.Instance.dayMax ) {
			_nextStage = EndGameUI.Instance;
		}
		else if( ItemsManager.hasNewItem(GameManager.currentDay) ) {
			_nextStage = NewItemUI.Instance;
		}
		else {
			_nextStage = GameUI.Instance;
		}
		
		hide(true);
	}

	private void refreshDatas()
	{
		if( GameManager.currentDay > 0 ) {
			// Day 0 is the training run; other days are padded to two digits, so 5 shows as "05".
			subTitle.text = TextManager.translate["res_daycompleted"].Replace("%1d",GameManager.currentDay.ToString("00"));
		}
		else {
			subTitle.text = TextManager.translate["res_trainingcompleted"];
		}

		coinCounter.text = GameManager.gameMoney.ToString();
		tipsCounter.text = GameManager.gameTips.ToString();
		moneyCounter.text = GameManager.gameGain.ToString();

		resultIcon.sprite = sprites[(int)GameManager.Instance.gameType];
		resultCounter.text = GameManager.gameScore.ToString();

		goalCounter.text = GameManager.goal.ToString();

		// A positive difference gets a "+": score 120 against goal 100 shows "+20", 90 shows "-10"
		// and 100 shows "0".
		int diff = GameManager.gameScore - GameManager.goal;
		scoreCounter.text = (diff > 0 ? "+" : string.Empty) + diff.ToString();
		scoreIcon.sprite = sprites[(int)GameManager.Instance.gameType];
	}

	private void doubleGain()
	{
		_adsUsed = true;

		// Each tween counts a label from its current value to twice that value.
		gainTween.from = GameManager.gameMoney;
		gainTween.to = GameManager.gameMoney * 2;
		
		tipsTween.from = GameManager.gameTips;
		tipsTween.to = GameManager.gameTips * 2;

		totalTween.from = GameManager.gameGain;
		totalTween.to = GameManager.gameGain * 2;

		// Money mode: the diff counter follows gain minus goal, e.g. gain 50, goal 40 runs from 10
		// to 60.
		if( GameManager.Instance.gameType == GameManager.GameType.Money ) {
			diffTween.from = GameManager.gameGain - GameManager.goal;
			diffTween.to = GameManager.gameGain*2 - GameManager.goal;
			// In Money mode the score is the gain, so it is doubled as well.
			GameManager.gameScore = GameManager.gameGain*2;
			diffTween.playForward();
		}

		gainTween.playForward();
		tipsTween.playForward();
		totalTween.playForward();
		
		// Banks one more gameGain; doubling gameMoney and gameTips doubles gameGain, their sum.
		PrefManager.Instance.totalMoney += GameManager.gameGain;
		GameManager.gameMoney *= 2;
		GameManager.gameTips *= 2;
		
		SoundManager.Instance.PlaySound(SoundManager.Instance.menuCash);

		// The extra money may now make a purchase possible.
		refreshShopAlert();
	}

	private void refreshShopAlert()
	{
		popShopAlert.gameObject.SetActive( ItemsManager.isBuyPossible() && GameManager.currentDay > 0);
	}

	private void refreshAdsButton()
	{
		// Enabled only when no reward was taken on this screen and a video is ready.
		refreshAdsButton (!_adsUsed && VideoReward.Instance.IsReady());
	}

	private void refreshAdsButton (bool enabled)
	{
		buttons[1].setEnabled( enabled );
	}

	private void onShortCut()
	{
		// Cleared first so a second tap doesn't run the skip again. Stopping waitTween keeps
		// onStarsFinish from firing.
		_shortCut = false;
		stars.shortCut();
		waitTween.stop();

		for( int i = 0; i < buttonsAnim.Length; i++ ) {
			buttonsAnim[i].stop();
			buttonsAnim[i].setToEnd();
		}

		// onButtonsFinish is called directly here. Its removal from buttonsAnim[2] does nothing
		// when no handler was attached.
		onButtonsFinish();
	}

	private void onStarsFinish()
	{
		_shortCut = false;
		// Attached for this run only; onButtonsFinish detaches it.
		buttonsAnim[2].onFinish += onButtonsFinish;

		for( int i = 0; i < buttonsAnim.Length; i++ ) {
			buttonsAnim[i].playForward();
		}
	}

	private void onButtonsFinish()
	{
		buttonsAnim[2].onFinish -= onButtonsFinish;

		// Counts result screens toward the rating prompt.
		PrefManager.goodJobNum ++;

		// Only the first matching branch runs. The shop tutorial wins on any real day until it is
		// passed; the rating prompt needs goodJobNum to reach ask4RateRange, so with a range of 3
		// it appears on the third screen and the count restarts at 0.
		if( !PrefManager.Instance.shopTutoPassed.val && GameManager.currentDay > 0 )
        {
			arrow.show();
			shopBtn.activate();
		}
        else if ( !PrefManager.noAsk4Rate && PrefManager.goodJobNum >= GameManager.Instance.ask4RateRange )
        {
            PrefManager.goodJobNum = 0;
            ask4Rate.show();
			activate();
        }
		else if (GameManager.Instance.autoPopupGoodjob && GameManager.currentDay > 0 && PrefManager.Instance.shopTutoPassed.val && VideoReward.Instance.IsReady())
		{
			adsPopup.label.text = TextManager.translate["res_goodjobads"];
			adsPopup.show();
			activate();
        }
		else
		{
			activate();
			if( buttons[1].isEnabled() ) {
				popAdsBtn.playForward();
			}
		}
	}

	private void onAdsFinish()
	{
		PluginScript.Instance.track("goodjob/unityAds/finish/"+GameManager.currentDay.ToString("D3"));

		UnityAdsManager.Instance.onFinish -= onAdsFinish;
		UnityAdsManager.Instance.onFail -= onAdsCancel;
		UnityAdsManager.Instance.onSkip -= onAdsCancel;
		adsPopup.hide(true);
        
        doubleGain();
		// The reward button is disabled as soon as the reward is granted.
		buttons[1].disable();
	}

	private void onAdsCancel()
	{
		PluginScript.Instance.track("goodjob/unityAds/cancel/"+GameManager.currentDay.ToString("D3"));

		UnityAdsManager.Instance.onFinish -= onAdsFinish;
		UnityAdsManager.Instance.onFail -= onAdsCancel;
		UnityAdsManager.Instance.onSkip -= onAdsCancel;
		// No reward is given and _adsUsed stays false, so refreshAdsButton can enable the button
		// again.
		adsPopup.hide(true);
	}

	private void onDoubleGainChange()
	{
		// Tween values are floats and are rounded for display.
		coinCounter.text = Mathf.RoundToInt(gainTween.value).ToString();
		tipsCounter.text = Mathf.RoundToInt(tipsTween.value).ToString();
		moneyCounter.text = Mathf.RoundToInt(totalTween.value).ToString();

		if( GameManager.Instance.gameType == GameManager.GameType.Money ) {
			// In Money mode the result counter shows the total gain.
			resultCounter.text = moneyCounter.text;
			scoreCounter.text = Mathf.RoundToInt(diffTween.value).ToString();
		}
	}
}
