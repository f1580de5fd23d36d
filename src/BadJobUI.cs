/*
 * Runs the stage shown after a lost day. It offers retry, home, shop and a rewarded-video retry
 * that adds time to the same day. Each exit sets _nextStage, deactivates the stage and calls
 * hide(false). When the fader later finishes without being transparent, onFaderFinish moves to
 * that stage. The video path adds three handlers to UnityAdsManager's delegates just before the
 * video plays. onAdsFinish and onAdsCancel both remove all three.
 */
using UnityEngine;

public class BadJobUI : GameStage {

	private static BadJobUI _instance = null;
	public static BadJobUI Instance {
		get {
			if(_instance == null)
				_instance = GameObject.FindObjectOfType<BadJobUI>();
			
			return _instance;
		}
	}

	[Header("Bad Job")]
	public AdsPopup popup;
	public AdsPopup failPopup;
	public TweenScaleUI popShopAlert;
	public TweenScaleUI popAdsBtn;

	protected override void Awake() {
		// Claims the static slot only when it is empty, so the first BadJobUI to wake stays the
		// one Instance returns.
		if(_instance == null) _instance = this;
		
		base.Awake ();
	}

	protected override void Update() {
		base.Update();
	}

	private void Start() {
		if(!hideOnAwake) show (true);
	}

	public override void show (bool toFront = false) {
		
		// background color
		Background.Instance.setBackground (background);
		Background.Instance.show ();

		// reset shop status after show from
		if(ShopUI.Instance != null && ShopUI.Instance.stageFrom == this) {
			toFront = false;
			ShopUI.Instance.stageFrom = null;
		}

		base.show (toFront);

		// check shop status
		popShopAlert.gameObject.SetActive(ItemsManager.isBuyPossible());
		
		refreshAdsButton ();

		// The pulse tween is stopped and reset on every show; it only plays again when
		// onFaderFinish calls playForward.
		popAdsBtn.stop();
		popAdsBtn.setToStart();
	}

	public override void hide(bool toFront = false) {
		// Pairs with the showPub call made in onFaderFinish.
		PluginScript.Instance.hidePub (0);
		base.hide(toFront);
	}

	protected override void setActivated (bool active) {
		base.setActivated (active);
	}

	public override void onResize() {}

	public override void back ()
	{
		// Back closes the topmost popup first (the ads offer, then the fail popup) and only leaves
		// for home when neither is visible. A popup that is visible but not activated swallows the
		// press.
		if(popup.visible) {
			if(popup.activated) {
				// D3 pads the day to three digits, so day 7 is tracked as
				// "badjob/unityAds/back/007".
				PluginScript.Instance.track("badjob/unityAds/back/"+GameManager.currentDay.ToString("D3"));
				popup.hide(false);
			}
		} else if(failPopup.visible) {
			if(failPopup.activated) {
				failPopup.hide(false);
			}
		} else {
			PluginScript.Instance.track("badjob/back/"+GameManager.currentDay.ToString("D3"));
			returnToHome();
		}
	}

	public override void buttonsHandler(MenuButton2D button) {
		
		switch(button.type) {

		// retry button
		case MenuButton2D.Types.Retry: 
			PluginScript.Instance.track("badjob/retry/"+GameManager.currentDay.ToString("D3"));
			deactivate();
			GameUI.Instance.reinit();
			_nextStage = GameUI.Instance;
			hide(false);
			break;

		// retry with ads button
		case MenuButton2D.Types.RetryAds: 
			// Readiness is checked again at press time, because the button state was set when the
			// stage was shown.
			if(VideoReward.Instance.IsReady()) {
				PluginScript.Instance.track("badjob/unityAds/show/"+GameManager.currentDay.ToString("D3"));
				// "%1d" in the translated text is replaced by timeAddedByAds as text, so the
				// default 30f shows as 30.
				popup.label.text = TextManager.translate["res_badjobads"].Replace("%1d",GameManager.Instance.timeAddedByAds.ToString());
				popup.show();
			} else {
				PluginScript.Instance.track("badjob/unityAds/notReady/"+GameManager.currentDay.ToString("D3"));
				failPopup.show();
				// The ads button is disabled for the rest of this showing and its pulse is reset.
				refreshAdsButton(false);

				popAdsBtn.stop();
				popAdsBtn.setToStart();
			}
			break;

		// home button
		case MenuButton2D.Types.Home: 
			PluginScript.Instance.track("badjob/home/"+GameManager.currentDay.ToString("D3"));
			returnToHome();
			break;

		// shop button
		case MenuButton2D.Types.Shop: 
			PluginScript.Instance.track("badjob/shop/"+GameManager.currentDay.ToString("D3"));
			deactivate();
			_nextStage = ShopUI.Instance;
			// stageFrom lets show recognise the return from the shop and reset the link.
			ShopUI.Instance.stageFrom = this;
			hide(false);
			break;

		// no button in game ads
		case MenuButton2D.Types.No:
			PluginScript.Instance.track("badjob/unityAds/no/"+GameManager.currentDay.ToString("D3"));
			popup.hide(false);
			break;

		// yes button in game ads
		case MenuButton2D.Types.Yes:
			if(VideoReward.Instance.IsReady()) {
				PluginScript.Instance.track("badjob/unityAds/yes/"+GameManager.currentDay.ToString("D3"));
				// Failed and Skipped both end in onAdsCancel. Subscribing only here keeps each Yes
				// press to one set of handlers, since both callbacks unsubscribe all three.
				UnityAdsManager.Instance.onFinish += onAdsFinish;
				UnityAdsManager.Instance.onFail += onAdsCancel;
				UnityAdsManager.Instance.onSkip += onAdsCancel;
				VideoReward.Instance.Show(UnityAdsManager.Instance.UnityAdsResult);
			} else {
				PluginScript.Instance.track("badjob/unityAds/notReady/"+GameManager.currentDay.ToString("D3"));
				popup.hide(false);
				failPopup.show();
				refreshAdsButton(false);

				popAdsBtn.stop();
				popAdsBtn.setToStart();
			}
			break;

		// ok button in not ready ads fail popup
		case MenuButton2D.Types.Ok:
			failPopup.hide(false);
			break;
		}
	}

	public override void onFaderFinish () {
		// Fader events are ignored while this stage's GameObject is inactive.
		if(!this.gameObject.activeSelf) return;

		// A transparent fader means the fade-in has ended and the stage becomes interactive.
		// Otherwise a fade-out has ended and control passes to _nextStage.
		if(ToonFader.Instance.isTransparent()) {
			PluginScript.Instance.showPub(0, 0, 0);
			activate ();
			SoundManager.Instance.PlaySound (SoundManager.Instance.jingleGameOver);
			// The offer pops on its own only if the setting is on, the day is above 0, the shop
			// tutorial is passed, a video is ready and replays remain.
			if(GameManager.Instance.autoPopupBadjob && GameManager.currentDay > 0 && PrefManager.Instance.shopTutoPassed.val && VideoReward.Instance.IsReady() && GameManager.isAdsToReplayLeft()) {
				popup.label.text = TextManager.translate["res_badjobads"].Replace("%1d",GameManager.Instance.timeAddedByAds.ToString());
				popup.show();
			} else if(buttons[2].isEnabled()) {
				popAdsBtn.playForward();
			}
		} else {
			// Home lives in the "Menus" scene, so backFromGame is set and that scene is loaded
			// instead of calling nextStage.
			if(_nextStage == HomeUI.Instance) {
				HomeUI.backFromGame = true;
				Application.LoadLevel("Menus");
			} else {
				TitleBar.Instance.visible = false;
				nextStage();
			}
		}
	}

	#region private launch to update pub status
	private void refreshAdsButton () {
		// Enabled only when a video is ready and the replay cap still allows one.
		refreshAdsButton (VideoReward.Instance.IsReady() && GameManager.isAdsToReplayLeft());
	}

	private void refreshAdsButton (bool enabled) {
		buttons[2].setEnabled(enabled);
	}
	#endregion

	private void onAdsFinish () {
		PluginScript.Instance.track("badjob/unityAds/finish/"+GameManager.currentDay.ToString("D3"));
		UnityAdsManager.Instance.onFinish -= onAdsFinish;
		UnityAdsManager.Instance.onFail -= onAdsCancel;
		UnityAdsManager.Instance.onSkip -= onAdsCancel;

		// The popup is snapped shut rather than animated, since the stage fades out right after to
		// resume GameUI with the bonus time.
		popup.hide(true);
		deactivate();
		GameUI.Instance.addTimeAfterAds(GameManager.Instance.timeAddedByAds);
		_nextStage = GameUI.Instance;
		hide(false);
	}

	private void onAdsCancel () {
		PluginScript.Instance.track("badjob/unityAds/cancel/"+GameManager.currentDay.ToString("D3"));
		UnityAdsManager.Instance.onFinish -= onAdsFinish;
		UnityAdsManager.Instance.onFail -= onAdsCancel;
		UnityAdsManager.Instance.onSkip -= onAdsCancel;

		// A cancel only closes the offer; the stage stays active and the retry button keeps its
		// state.
		popup.hide(true);
	}

	public void returnToHome() {
		deactivate();
		_nextStage = HomeUI.Instance;
		hide (false);
	}
}
