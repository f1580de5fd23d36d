/*
 * Popup that slides along a position tween. Awake snaps the tween to its start. show plays it
 * forward after a 0.2 second delay, and hide plays it backward with no delay, so closing starts at
 * once.
 */
using UnityEngine;

public class ResetPopup : PopupPanel {
    [Header("Reset Popup")] public TweenPositionUI position;

    protected override void Awake() {
        base.Awake();
        position.setToStart();
    }

    public override void show() {
        base.show();
        position.delay = 0.2f;
        position.playForward();
    }
    
    public override void hide(bool force = false) {
        base.hide(force);
        position.delay = 0f;
        position.playBackward();
    }

    /// <summary>
    /// Closing the popup hands input back to LevelSelectorTest.
    /// </summary>
    protected override void onHideFinish() {
        base.onHideFinish();
        LevelSelectorTest.Instance.activate();
    }
}
