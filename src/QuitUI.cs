/*
 * Quit confirmation stage. No and back return to HomeUI with a front-facing hide. Yes deactivates,
 * hides the stage with _navigateBack set and fades out the menu music over one second. When the
 * fade ends on an opaque ToonFader with no next stage, onFaderFinish quits the application. On a
 * transparent ToonFader it shows the ad.
 */
using UnityEngine;

public class QuitUI : GameStage {
    
    private static QuitUI _instance = null;
    public static QuitUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(QuitUI)) as QuitUI;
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
    #endregion

    #region Menu
    public override void show(bool toFront = false) {
		Background.Instance.setBackground(background);
		// The background is set before base.show, so it is in place when the stage appears. The
		// button is hidden after base.show runs.
		base.show(toFront);

        // Hide game off button in amazon version
        if (GameManager.isAmazon()) {
            buttons[2].visible = false;
        }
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
        PluginScript.Instance.track("quit/back");
        backToHome();
    }

    public override void buttonsHandler(MenuButton2D button) {
        switch (button.type) {
            case MenuButton2D.Types.No:
                PluginScript.Instance.track("quit/no");
                backToHome();
                break;
    
            // deactivate comes first so a second tap cannot start another quit while the hide
            // runs.
            case MenuButton2D.Types.Yes:
                deactivate();
                PluginScript.Instance.track("quit/yes");
                SoundManager.Instance.PlaySound(SoundManager.Instance.menuBack);
                // Yes leaves _nextStage as it is. onFaderFinish quits only while _nextStage is
                // null.
                _navigateBack = true;
                hide();
                PluginScript.Instance.hidePub();
                SoundManager.Instance.StopMusic(SoundManager.Instance.musicMenus, 1);
                break;
    
            // On Amazon builds this button is already hidden in show, and the early return also
            // ignores any tap that still reaches it.
            case MenuButton2D.Types.OtherGames:
                if (GameManager.isAmazon()) {
                    return;
                }
                PluginScript.Instance.track("quit/othergames");
                // The store page opens from the click sound's finish callback. When sound is off,
                // SoundManager runs that callback straight away.
                SoundManager.Instance.PlaySound(SoundManager.Instance.menuButton, () => PluginScript.Instance.showOtherGames());
                break;
        }
    }

    public override void onFaderFinish() {
        base.onFaderFinish();
        // backToHome sets _nextStage to HomeUI, so the No and back paths never reach
        // Application.Quit.
        if (_nextStage == null && ToonFader.Instance.isOpaque()) {
            Application.Quit();
        } else {
            if (ToonFader.Instance.isTransparent()) {
                PluginScript.Instance.showPub();
            }
        }
    }
    #endregion
    
    #region Custom methods
    
    private void backToHome() {
        deactivate();
        PluginScript.Instance.hidePub();
        // Unlike Yes, this path clears _navigateBack and hides toward the front.
        _navigateBack = false;
        _nextStage = HomeUI.Instance;
        SoundManager.Instance.PlaySound(SoundManager.Instance.menuFront);
        hide(true);
    }
    #endregion
    #endregion
}
