/*
 * Settings stage. show refreshes the music and sound icons before base.show. Buttons toggle the
 * stored preferences, start or stop the menu music, open the privacy policy page, or return home.
 * When the stage's fade ends on an opaque ToonFader with no next stage, onFaderFinish loads the
 * Game scene. When it ends on a transparent one, it shows the ad.
 */
using UnityEngine;

public class SettingsUI : GameStage {

    [Header("Settings")]
    public Image2D musicIcon;
    public Image2D soundIcon;
    public Sprite[] musicSprites;
    public Sprite[] soundSprites;
    
    private static SettingsUI _instance = null;
    public static SettingsUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(SettingsUI)) as SettingsUI;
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
    public override void show(bool toFront = false) {
        Background.Instance.setBackground(background);
        refreshIcons();
        base.show(toFront);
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
        backToHome();
    }

    public override void buttonsHandler(MenuButton2D button) {
        switch (button.type) {
            case MenuButton2D.Types.Music:
                // The click plays before the toggle, so it depends only on the sound preference.
                SoundManager.Instance.PlaySound(SoundManager.Instance.menuButton);
                PrefManager.musicEnabled = !PrefManager.musicEnabled;
                PluginScript.Instance.track("settings/music_" + (PrefManager.musicEnabled ? "on" : "off"));
                refreshIcons();
                // PlayMusic checks PrefManager.musicEnabled itself, so the preference must be
                // flipped before this call or the music would not start. Stopping fades out over
                // half a second.
                if (PrefManager.musicEnabled) {
                    SoundManager.Instance.PlayMusic(SoundManager.Instance.musicMenus);
                } else {
                    SoundManager.Instance.StopMusic(SoundManager.Instance.musicMenus, 0.5f);
                }
                break;
    
            case MenuButton2D.Types.Sound:
                // The flag is flipped before the click, so the click is heard only when sound is
                // being turned on. Turning it off is silent.
                PrefManager.soundEnabled = !PrefManager.soundEnabled;
                SoundManager.Instance.PlaySound(SoundManager.Instance.menuButton);
                PluginScript.Instance.track("settings/sound_" + (PrefManager.soundEnabled ? "on" : "off"));
                refreshIcons();
                break;
    
            // Opens the policy page with Application.OpenURL, which leaves the app for the
            // system's handler.
            case MenuButton2D.Types.Policy:
                PluginScript.Instance.track("settings/privacy_policy");
                SoundManager.Instance.PlaySound(SoundManager.Instance.menuButton);
                Application.OpenURL("http://www.studio.example/privacypolicy/");
                break;
    
            case MenuButton2D.Types.Back:
                backToHome();
                break;
        }
    }
    
    public override void onFaderFinish() {
        base.onFaderFinish();
        // Leaving through backToHome sets _nextStage, so that path never loads the Game scene.
        if (_nextStage == null && ToonFader.Instance.isOpaque()) {
            Application.LoadLevel("Game");
        } else {
            if (ToonFader.Instance.isTransparent()) {
                PluginScript.Instance.showPub();
            }
        }
    }
    #endregion
    
    #region Custom methods
    
    /// <summary>
    /// Index 0 holds the enabled sprite and index 1 the disabled one; each array needs two entries.
    /// </summary>
    private void refreshIcons() {
        musicIcon.sprite = musicSprites[PrefManager.musicEnabled ? 0 : 1];
        soundIcon.sprite = soundSprites[PrefManager.soundEnabled ? 0 : 1];
    }
    
    /// <summary>
    /// Input is disabled and the ad hidden before the stage hides toward HomeUI with _navigateBack
    /// set.
    /// </summary>
    private void backToHome() {
        PluginScript.Instance.track("settings/back");
        PluginScript.Instance.hidePub();
        deactivate();
        _navigateBack = true;
        _nextStage = HomeUI.Instance;
        SoundManager.Instance.PlaySound(SoundManager.Instance.menuBack);
        hide();
    }
    #endregion
    #endregion
}
