/*
 * Pause screen stage. show sets the background and title bar, fills the icons and day label, and
 * hooks onFaderFinish to both faders before fading the Fader out. Buttons toggle the music and
 * sound preferences, resume, retry or go home. Each way out deactivates input, hides the ad and
 * picks a next stage. onFaderFinish then chooses by the Fader's state: hand back to GameUI, load
 * the Menus scene, or call nextStage. instantShow takes the same setup but skips the Fader fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseUI : GameStage {

    [Header("Pause")]
    public Text dayLabel;
    
    public Image musicIcon;
    public Image soundIcon;
    
    public Sprite[] musicIcons;
    public Sprite[] soundIcons;
    
    private static PauseUI _instance = null;
    /// <summary>
    /// Found lazily with FindObjectOfType the first time it is read before any Awake has set it.
    /// </summary>
    public static PauseUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(PauseUI)) as PauseUI;
            }
            return _instance;
        }
    }
    
    #region Methods

    #region Unity
    /// <summary>
    /// Only the first instance to wake, or one found earlier by the getter, keeps the static slot.
    /// </summary>
    protected override void Awake() {
        if (_instance == null)
        {
            _instance = this;
        }
        base.Awake();
    }
    
    protected override void Update() {
        base.Update();
    }
    
    /// <summary>
    /// With hideOnAwake off, the screen shows itself at start and comes to the front.
    /// </summary>
    private void Start() {
        if (hideOnAwake == false) {
            show(true);
        }
    }
    #endregion

    #region Menu
    
    /// <summary>
    /// Does not call base.show. It repeats the stage setup itself and ends with a Fader fade-out,
    /// so input is enabled only later, in onFaderFinish.
    /// </summary>
    public override void show(bool toFront = false) {
		Background.Instance.setBackground(background);
		Background.Instance.show();
		
		_nextStage = null;
        gameObject.SetActive(true);

        TitleBar.Instance.visible = titleBar;
        if (titleBar) {
            TitleBar.Instance.color = titleBarColor;
        }
		
		refreshIcons();
		refreshDayLabel();

        // Subscribed to both faders. onFaderFinish drops the Fader handler on every call, but
        // drops the ToonFader handler only on the hand-back-to-game branch.
        ToonFader.Instance.onFinish += onFaderFinish;
        Fader.Instance.onFinish += onFaderFinish;

        Fader.Instance.fadeOut();
        
        // Day 0 is the training day (see refreshDayLabel), so the fourth entry of buttons is
        // enabled only on real game days.
        buttons[3].setEnabled(GameManager.currentDay > 0);
    }


    public override void hide(bool toFront = false) {
        base.hide(toFront);
    }
    
    protected override void setActivated(bool active) {
        base.setActivated(active);
    }
    
    public override void onResize() {}

    #endregion

    #region Events
    public override void back() {
        PluginScript.Instance.track("pause/back");
        returnToGame();
    }

    /// <summary>
    /// Every leaving path calls deactivate before anything else, so further taps are ignored while
    /// the transition runs.
    /// </summary>
    public override void buttonsHandler(MenuButton2D button) {
        switch (button.type) {
            case MenuButton2D.Types.Music:
                PrefManager.musicEnabled = !PrefManager.musicEnabled;
                PluginScript.Instance.track("pause/music_" + (PrefManager.musicEnabled ? "on" : "off"));
                SoundManager.Instance.PlaySound(SoundManager.Instance.menuButton);
                refreshIcons();
                break;
    
            case MenuButton2D.Types.Sound:
                // Exactly one click plays either way. When turning sound off, the click plays
                // before the flag flips. When turning it on, it plays after. A click played while
                // sound is off would be dropped by PlaySound.
                if (PrefManager.soundEnabled) {
                    SoundManager.Instance.PlaySound(SoundManager.Instance.menuButton);
                }
                PrefManager.soundEnabled = !PrefManager.soundEnabled;
                if (PrefManager.soundEnabled) {
                    SoundManager.Instance.PlaySound(SoundManager.Instance.menuButton);
                }
                PluginScript.Instance.track("pause/sound_" + (PrefManager.soundEnabled ? "on" : "off"));
                refreshIcons();
                break;
    
            case MenuButton2D.Types.Continue:
                PluginScript.Instance.track("pause/resume");
                returnToGame();
                break;
    
            case MenuButton2D.Types.Retry:
                deactivate();
                // The day is padded to three digits, so day 7 is tracked as pause/retry/007.
                PluginScript.Instance.track("pause/retry/" + GameManager.currentDay.ToString("D3"));
                SoundManager.Instance.PlaySound(SoundManager.Instance.menuBack);
				// GameUI is reinitialised now, before it becomes the next stage, so it is ready
				// once this stage has finished hiding.
				GameUI.Instance.reinit();
				_nextStage = GameUI.Instance;
				PluginScript.Instance.hidePub();
                hide();
                break;
    
            case MenuButton2D.Types.Home:
                deactivate();
                PluginScript.Instance.track("pause/home/" + GameManager.currentDay.ToString("D3"));
                SoundManager.Instance.PlaySound(SoundManager.Instance.menuBack);
                // HomeUI is not reached through nextStage. onFaderFinish sees this value and loads
                // the Menus scene instead.
                _nextStage = HomeUI.Instance;
                PluginScript.Instance.hidePub();
                hide();
                break;
    
            case MenuButton2D.Types.OtherGames:
                break;
        }
    }
    
    /// <summary>
    /// The Fader handler is removed first, so each fade triggers this method at most once through
    /// the Fader until someone subscribes again.
    /// </summary>
    public override void onFaderFinish() {
        Fader.Instance.onFinish -= onFaderFinish;
        if (Fader.Instance.visible) {
            // Show the pub
            if (Fader.Instance.isTransparent()) {
                PluginScript.Instance.showPub();
                activate();
            // Show from pause
            } else {
                ToonFader.Instance.onFinish -= onFaderFinish;
                TitleBar.Instance.visible = false;
                GameUI.Instance.showFromPause();
                visible = false;
            }
        } else {
            // A hidden Fader means the stage's own hide has finished. Going home reloads the menu
            // scene and sets the backFromGame flag first; any other target goes through nextStage.
            if (_nextStage == HomeUI.Instance) {
                HomeUI.backFromGame = true;
                Application.LoadLevel("Menus");
            } else {
                TitleBar.Instance.visible = false;
                nextStage();
            }
        }
    }
    #endregion
    
    #region Custom methods
    
    /// <summary>
    /// Same setup as show, but with no Fader fade-out and no Fader subscription. The ad is shown
    /// and input is enabled at once.
    /// </summary>
    public void instantShow() {
        Background.Instance.setBackground(background);
		Background.Instance.show();
		
		_nextStage = null;
        gameObject.SetActive(true);

        TitleBar.Instance.visible = titleBar;
        if (titleBar) {
            TitleBar.Instance.color = titleBarColor;
        }
		
		refreshIcons();
		refreshDayLabel();

        ToonFader.Instance.onFinish += onFaderFinish;
        
        PluginScript.Instance.showPub();
        activate();
    }
    
    /// <summary>
    /// Leaves through a Fader fade-in instead of hide. The handler is added again here because
    /// onFaderFinish removed it after the opening fade.
    /// </summary>
    public void returnToGame() {
        deactivate();
        SoundManager.Instance.PlaySound(SoundManager.Instance.menuBack);
        PluginScript.Instance.hidePub();
        _nextStage = GameUI.Instance;
        Fader.Instance.onFinish += onFaderFinish;
        Fader.Instance.fadeIn();
    }
    
    #endregion
    
    /// <summary>
    /// Index 0 holds the enabled sprite and index 1 the disabled one, so both arrays need at least
    /// two entries.
    /// </summary>
    private void refreshIcons() {
        musicIcon.sprite = PrefManager.musicEnabled ? musicIcons[0] : musicIcons[1];
        soundIcon.sprite = PrefManager.soundEnabled ? soundIcons[0] : soundIcons[1];
    }
    
    private void refreshDayLabel() {
        if (GameManager.currentDay == 0) {
            dayLabel.text = "- " + TextManager.translate["res_training"] + " -";
        } else {
            // The %1d placeholder in the translated text is replaced by the day number. Day 12
            // gives the gameday text with 12 in place, wrapped as "- ... -".
            dayLabel.text = "- " + TextManager.translate["res_gameday"].Replace("%1d", GameManager.currentDay+"") + " -";
        }
    }
    #endregion
}
