/*
 * Keeps an orthographic camera sized to a fixed virtual resolution and publishes the result
 * through static properties that other UI code reads. One side is pinned to fixedWidth or
 * fixedHeight, and the other follows the screen's aspect ratio. Awake claims the singleton, caches
 * the camera and computes once. Update then polls the screen size each frame and recomputes
 * whenever it changes, raising onChange after the static values are updated.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class CameraUI : MonoBehaviour
{
    public const float MIN_RATIO = 4.0F / 3;
    public const float MAX_RATIO = 16.0F / 9;

    public enum Orientation 
    { 
        Portrait, 
        Landscape 
    }

    public enum ScreenBased 
    { 
        Width, 
        Height 
    }

    public ScreenBased sizeBasedOn;

    private int _screenWidth;
    private int _screenHeight;

    public int fixedWidth = 800;
    public int fixedHeight = 480;

    [Header("Screen Change Listener")]
    public bool screenListener = true;
    /// <summary>
    /// Starts with an empty handler so raising the event never meets a null delegate when nobody
    /// has subscribed.
    /// </summary>
    public event Action onChange = () => { };

    private static CameraUI _instance = null;
    public static CameraUI Instance
    {
        get
        {
            // Lazily finds a scene instance when this is read before any Awake has run.
            if (_instance == null)
            {
                _instance = FindObjectOfType<CameraUI>();
            }

            return _instance;
        }
    }

	private void Awake()
	{
        if (_instance == null)
		{
            _instance = this;
		}

        camera = GetComponent<Camera>();
        camera.orthographic = true;

        // Landscape is the baseline, so a portrait screen at the first recompute counts as a
        // change and reaches onOrientationChange.
        orientation = CameraUI.Orientation.Landscape;

        onScreenChange();
	}

	private void Update()
	{
        if (!screenListener)
            return;

        if (_screenWidth != Screen.width || _screenHeight != Screen.height)
        {
            onScreenChange();
        }
	}

	public new static Camera camera
    {
        get;
        private set;
    }

    public static int width
    {
        get;
        private set;
    }

    public static int height
    {
        get;
        private set;
    }

    public static Vector2 size
    {
        get { return new Vector2(width, height); }
    }

    public static Orientation orientation
    {
        get;
        private set;
    }

    public static float ratio
    {
        get;
        private set;
    }

    public static int mWidth
    {
        get { return width / 2; }
    }

    public static int mHeight
    {
        get { return height / 2; }
    }

    public static bool isPortrait()
    {
        return orientation == Orientation.Portrait;
    }

    public static bool isLandscape()
    {
        return orientation == Orientation.Landscape;
    }

    private void onScreenChange()
    {
        // Example: a 1280x720 screen gives ratio 1.777. Based on Width that is 800 by (int)(800 /
        // 1.777) = 450; based on Height it is (int)(480 * 1.777) = 853 by 480. The casts truncate.
        ratio = (float)Screen.width / Screen.height;

        switch (sizeBasedOn)
        {
            case ScreenBased.Width:
                {
                    width = fixedWidth;
                    height = (int) (fixedWidth / ratio);
                    break;
                }

            case ScreenBased.Height:
                {
                    width = (int) (fixedHeight * ratio);
                    height = fixedHeight;
                    break;
                }
        }
		
        if ( camera == null )
            camera = GetComponent<Camera>();

        // Orthographic size is half the visible height, so height * 0.5 makes one world unit equal
        // one virtual pixel vertically.
        camera.orthographicSize = height * 0.5f;

        _screenWidth = Screen.width;
        _screenHeight = Screen.height;

        // A square screen, ratio exactly 1, counts as portrait.
        Orientation currentOrientation = ratio <= 1 ? Orientation.Portrait : Orientation.Landscape;
        if (!orientation.Equals(currentOrientation))
        {
            orientation = currentOrientation;
            onOrientationChange();
        }

        if (onChange != null)
            onChange();
    }

    private void onOrientationChange()
    {
    }
}
