/*
 * Runs the main menu. On the first show of a session, unless coming back from a game, it plays an
 * intro: bar and logo part 0, then logo part 1, pinup, play, more-games and option buttons. A tap
 * or Escape cuts the intro short. Otherwise every element is placed at its end state at once.
 * Buttons lead to the level selector or the game scene, settings, quit, the social popup, or an
 * outside service, most of those after the click sound has finished playing. Sign-in results
 * refresh the social icon and popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeUI : GameStage
{
	[Header("Home Stage")]
	public TweenControllerUI horizontalBar;
	public TweenControllerUI logo;
	public TweenPositionUI pinup;
	public PlayButton playBtn;
	public MoreGamesButton moreGamesBtn;
	public OptionButtons options;
	public GameObject halloweenToile;

	[Header("Social")]
	public SocialPopup socialPopup;
	public Image socialIcon;
	public Sprite[] socialSprites;

    [Header("Affiche la pinup ou pas")]
    public bool showPinup;
    
	private static HomeUI _instance = null;
	public static HomeUI Instance
	{
		get {
			if( _instance == null ) {
				_instance = FindObjectOfType<HomeUI>();
			}
			
			return _instance;
		}
	}

	[HideInInspector]
	public HorizontalBar banner;

	/// <summary>
	/// While true, a press skips the intro instead of reaching the normal back handling.
	/// </summary>
	private bool _introAnimation = true;
	public static bool firstLaunch = true;	// ne MAJ pas à la main !!!
	/// <summary>
	/// Set by GoodJobUI before it loads this scene; show and showIntro clear it.
	/// </summary>
	public static bool backFromGame = false;
    


	protected override void Awake()
	{
		if( _instance == null ) {
			_instance = this;
		}
		
		base.Awake();

		banner = horizontalBar.GetComponent<HorizontalBar>();

		// The intro starts with the bar and logo part 0; that part finishing calls showHome.
		if( firstLaunch && !backFromGame ) {
			horizontalBar.setToStart();
			logo.setToStart(0);
			logo.onAnimationIdFinish += showHome;
		}

		if( !GameManager.isAmazon() ) {
			// Any sign-in result refreshes the social icon and popup, until OnDestroy.
			CollectionEventManager.eventGameServices_onSignInSucceeded += refreshSocial;
			
			CollectionEventManager.eventGameServices_onSignInCanceled += refreshSocial;
			
			CollectionEventManager.eventGameServices_onSignInFailed += refreshSocial;
		}
        
        
        //affichage de la toile d'araignée en décoration pour Halloween
        if (PrefManager.HalloweenMode == true)
        {
            halloweenToile.SetActive(true);
        }
        else
        {
            halloweenToile.SetActive(false);
        }

	}
    
    
	private void OnDestroy()
	{
		// The events are static: a reload of the scene would otherwise keep calling this copy.
		CollectionEventManager.eventGameServices_onSignInSucceeded -= refreshSocial;
		CollectionEventManager.eventGameServices_onSignInCanceled -= refreshSocial;
		CollectionEventManager.eventGameServices_onSignInFailed -= refreshSocial;
	}
    
	void Start()
	{
		// The screen stays inactive until the intro ends or is skipped.
		deactivate();

		// Jumps straight to the level selector. deactivate follows shortCutIntro because
		// shortCutIntro activates the screen.
		if (LevelSelectorTest.gotoShop)
		{
			LevelSelectorTest.gotoShop = false;
			LevelSelectorTest.Instance.show(true);
            shortCutIntro();
            deactivate();
            visible = false;
            return;
		}
        
        
		// Sign-in is attempted by itself only on the very first launch.
		if( PrefManager.isFirstSignIn ) {
			PrefManager.isFirstSignIn = false;
			
			if( !GameManager.isAmazon() ) {
				PluginScript.Instance.GPGSLogin();
			}
		}

		if( GameManager.runOnce ) {
			GameManager.runOnce = false;
            PluginScript.Instance.track("gamestart");
			PluginScript.Instance.showPromo();
		}
		
		refreshSocial();
		showIntro();
	}

	protected override void Update()
	{
		if( _introAnimation ) {
			// GetMouseButton also fires while the button is held, not only on the first frame.
			if( Input.GetMouseButton(0) || Input.GetKeyDown(KeyCode.Escape) ) {
                PluginScript.Instance.track("home/shortcut_intro");
                shortCutIntro();
                return;
			}
		}

		if( Input.GetKeyDown(KeyCode.Escape) ) {
			back();
		}
	}

	public override void show( bool toFront = true )
	{		
		Background.Instance.setBackground(background);
		refreshSocial();

		// Always shown in front when returning from a game; the flag is then cleared.
		base.show( toFront || backFromGame );
		backFromGame = false;

		SoundManager.Instance.PlayMusic(SoundManager.Instance.musicMenus);
	}

	public override void hide( bool toFront = true )
	{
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
		// While active, back leads to the quit screen; when inactive it only closes the social
		// popup, and does nothing during the intro.
		if( _activated ) {
            PluginScript.Instance.track("home/back");
            deactivate();
			_navigateBack = true;
			_nextStage = QuitUI.Instance;
			SoundManager.Instance.PlaySound(SoundManager.Instance.menuBack);
			hide(false);
		}
		else if( socialPopup.activated ) {
			socialPopup.hide(false);
			SoundManager.Instance.PlaySound(SoundManager.Instance.menuBack);
		}
	}

	public override void buttonsHandler( MenuButton2D button )
	{
		switch( button.type ) {
			case MenuButton2D.Types.Play:
                PluginScript.Instance.track("home/play");
				deactivate();
				_navigateBack = false;
				// A player who has played a day goes to the level selector. Otherwise day 0
				// (training) starts with no next stage, which onFaderFinish turns into loading the
				// "Game" scene.
				if( PrefManager.Instance.maxPlayedDay > 0 ) {
					_nextStage = LevelSelectorTest.Instance;
				}
				else {
					_nextStage = null;
					GameManager.currentDay = 0;
                    SoundManager.Instance.StopMusic(SoundManager.Instance.musicMenus, 1.5f);
				}
				SoundManager.Instance.PlaySound(SoundManager.Instance.menuFront);
				hide();
				break;

			case MenuButton2D.Types.MoreGames:
				if( GameManager.isAmazon() ) {
					return;
				}

                PluginScript.Instance.track("home/moregames");
                // The service opens in the sound's completion callback, after the click has
                // played.
                SoundManager.Instance.PlaySound(SoundManager.Instance.menuButton, () => {
					PluginScript.Instance.showMoreGames();
				});
				
				PluginScript.Instance.submitAchievement(AchievementsManager.Instance.moreGames);
				break;

			case MenuButton2D.Types.AppOfTheDay:
				if( GameManager.isAmazon() ) {
					return;
				}

				PluginScript.Instance.track("home/appoftheday");
				SoundManager.Instance.PlaySound(SoundManager.Instance.menuButton, () => {
					AppOfTheDayU5.Instance.Clicked();
				});
				break;

			case MenuButton2D.Types.Social:
				if( GameManager.isAmazon() ) {
					return;
				}

				PluginScript.Instance.track("home/gamecenter");
				SoundManager.Instance.PlaySound(SoundManager.Instance.menuButton);
				
				deactivate();
				socialPopup.show();
				break;

			case MenuButton2D.Types.Facebook:
				PluginScript.Instance.track("home/facebook");
				SoundManager.Instance.PlaySound(SoundManager.Instance.menuButton, () => {
					PluginScript.Instance.showFacebook("FACEBOOK_PAGE_ID");
				});

				PluginScript.Instance.submitAchievement(AchievementsManager.Instance.social);
				break;

			case MenuButton2D.Types.Share:
                PluginScript.Instance.track("home/share");
				string appName = TextManager.translate["app_name"];
				SoundManager.Instance.PlaySound(SoundManager.Instance.menuButton, () => {
					PluginScript.Instance.share(
						TextManager.translate["res_share"].Replace("%1s", appName).Replace("%2s", PluginScript.Instance.googlshare),
						TextManager.translate["share_subject"].Replace("%1s", appName),
						TextManager.translate["share_title"].Replace("%1s", appName),
						PluginScript.Instance.minipage
					);
				});

				PluginScript.Instance.submitAchievement(AchievementsManager.Instance.share);
				break;

			case MenuButton2D.Types.Settings:
                PluginScript.Instance.track("home/settings");
                SoundManager.Instance.PlaySound(SoundManager.Instance.menuFront);
				
				deactivate();
				_navigateBack = false;
				_nextStage = SettingsUI.Instance;
				hide();
				break;

			case MenuButton2D.Types.Newsletter:
                PluginScript.Instance.track("home/newsletter");
                SoundManager.Instance.PlaySound(SoundManager.Instance.menuButton, () => {
                    Application.OpenURL("http://m.newsletter.example/redir.aspx?quid=nl&os=Android&source=Cupcakes");
                });
                
				PluginScript.Instance.submitAchievement(AchievementsManager.Instance.newsLetter);
				break;

			case MenuButton2D.Types.Connect:
				SoundManager.Instance.PlaySound(SoundManager.Instance.menuButton);
				// Signing out refreshes at once with false; signing in waits for the sign-in
				// events hooked in Awake.
				if( AndroidPlugin.GameServices.isSignedIn() ) {
					PluginScript.Instance.GPGSLogout();
					refreshSocial(false);
				}
				else {
					PluginScript.Instance.GPGSLogin();
				}
				break;
			
			case MenuButton2D.Types.Achievements:
				PluginScript.Instance.track("home/social/achievements");
				SoundManager.Instance.PlaySound(SoundManager.Instance.menuButton, () => {
					PluginScript.Instance.showAchievements();
				});
				break;

			case MenuButton2D.Types.Leaderboard:
				PluginScript.Instance.track("home/social/leaderboard");
				SoundManager.Instance.PlaySound(SoundManager.Instance.menuButton, () => {
                    // Always opens the first leaderboard in the list.
                    AndroidPlugin.GameServices.Leaderboards.show(PluginScript.Instance.listLeaderboards[0].idAndroid);
				});
				break;

			case MenuButton2D.Types.Close:
				SoundManager.Instance.PlaySound(SoundManager.Instance.menuButton);
				SoundManager.Instance.PlaySound(SoundManager.Instance.menuBack);
				PluginScript.Instance.track("home/social/close");
				socialPopup.hide(false);
				break;
		}
	}

	public override void onFaderFinish()
	{
		base.onFaderFinish();

		// A null next stage after an opaque fade means a game was chosen.
		if( _nextStage == null && ToonFader.Instance.isOpaque() ) {
			Application.LoadLevel("Game");
		}
	}
    
	private void showIntro()
	{
		// The play button starts beyond the left edge, one label width further out than the screen
		// width.
		playBtn.startPosition = new Vector2(-CameraUI.mWidth - playBtn.label.width, playBtn.startPosition.y);

		if( firstLaunch && !backFromGame ) {
			base.show(true);
			_introAnimation = true;

			horizontalBar.playForward();
            logo.playForward(0);
			pinup.setToStart();
			playBtn.setToStartState();
			moreGamesBtn.setToStartState();
			refreshSocial();
			options.setToStartState();
			
			// The last option button's slide-in finishing marks the end of the intro.
			options.buttons[options.buttons.Length-1].animation.onFinish += onIntroFinish;
		}
		else {
			_introAnimation = false;

			horizontalBar.setToEnd();
            logo.setToEnd(1);
			playBtn.setToFinalState();
			moreGamesBtn.setToFinalState();
			refreshSocial();
			options.setToFinalState();
			
			show(false);
		}

		// Cleared so that later shows in the same session skip the intro.
		firstLaunch = false;
		backFromGame = false;
		SoundManager.Instance.PlayMusic(SoundManager.Instance.musicMenus);
	}

	private void showHome( int id )
	{
		// Only part 0 of the logo continues the intro; part 1 finishing is ignored.
		if( id != 0 ) {
			return;
		}
		logo.onAnimationIdFinish -= showHome;

        logo.playForward(1);
		pinup.playForward();
		playBtn.animation.playForward();
		moreGamesBtn.show();
		options.show();
	}

	private void onIntroFinish()
	{
		options.buttons[options.buttons.Length-1].animation.onFinish -= onIntroFinish;

		shortCutIntro();
	}

	/// <summary>
	/// Puts every intro element at its end state and activates the menu, whether the intro finished
	/// or was skipped.
	/// </summary>
	private void shortCutIntro()
	{
		_introAnimation = false;

		horizontalBar.stop();
		horizontalBar.setToEnd();
        logo.stop();
		logo.setToEnd(1);
		pinup.stop();
		pinup.setToEnd();
		playBtn.setToFinalState();
		moreGamesBtn.setToFinalState();
		refreshSocial();
		options.setToFinalState();

		activate();
	}

	private void refreshSocial()
	{
		refreshSocial(PluginScript.Instance.isSignedIn());
	}

	private void refreshSocial( bool signedIn )
	{
		socialPopup.refresh(signedIn);
		// Sprite 0 is shown when signed in and sprite 1 when signed out.
		socialIcon.sprite = socialSprites[signedIn ? 0 : 1];
	}
}
