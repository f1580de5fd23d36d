using UnityEngine;

/// <summary>
/// This script allows to scroll a quad texture using UV texture offset
/// </summary>
[RequireComponent(typeof(TextureUI))]
public class TextureScrollerUI : MonoBehaviour
{
    public Vector2 scroll = Vector2.one;
    public bool autoScroll;

    private TextureUI _texture;
    private Vector2 _offset = Vector2.zero;
    private bool _running;

    /// <summary>
    /// Awake method.
    /// Initializes and configures the object before the Start and immediately after the object creation
    /// </summary>
    private void Awake()
    {
        _texture = GetComponent<TextureUI>();
        _offset = _texture.offset;

        // autoScroll is read only here; changing it later needs start() or stop().
        if (autoScroll) start();
    }

    /// <summary>
    /// Behaviour loop
    /// </summary>
    private void Update()
    {
        if (!_running) return;

        // The remainder keeps the sign of the dividend, so with positive scroll each offset
        // component stays in (-1, 0], which stops it from growing without bound.
        _offset -= scroll * Time.deltaTime;
        _offset.x = _offset.x % 1;
        _offset.y = _offset.y % 1;

        _texture.offset = _offset;
    }


    #region GETTERS AND SETTERS

    /// <summary>
    /// Starts to scroll the texture
    /// </summary>
    public void start()
    {
        _running = true;
    }

    /// <summary>
    /// Pauses the scrolling of the texture
    /// </summary>
    public void stop()
    {
        _running = false;
    }

    /// <summary>
    /// Checks if the scrolling is currently executing
    /// </summary>
    /// <returns></returns>
    public bool isRunning()
    {
        return _running;
    }

    #endregion
}
