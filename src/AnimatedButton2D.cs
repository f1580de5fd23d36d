/*
 * A menu button that reaches the position tween and tween controller on its own GameObject.
 * Callers can read or move the tween's from and to points, and can drive the controller through
 * the animation property.
 */
using UnityEngine;

public class AnimatedButton2D : MenuButton2D {

    protected TweenPositionUI _tweenPosition;
    protected TweenControllerUI _tweenController;
    
    #region Methods

    #region MonoBehaviour

    /// <summary>
    /// Both lookups run after the base Awake. If either component is missing from the same object,
    /// GetComponent leaves that field null, and the properties that read it cannot be used.
    /// </summary>
    protected override void Awake() {
        base.Awake();
        _tweenPosition = GetComponent<TweenPositionUI>();
        _tweenController = GetComponent<TweenControllerUI>();
    }
    #endregion

    #region Getters, Setters
    public TweenControllerUI animation {
        get {
            return _tweenController;
        }
    }
    
    public Vector2 startPosition {
        get {
            return _tweenPosition.from;
        }
        set {
            _tweenPosition.from = value;
        }
    }
    
    public Vector2 endPosition {
        get {
            return _tweenPosition.to;
        }
        set {
            _tweenPosition.to = value;
        }
    }
    #endregion
    #endregion
}
