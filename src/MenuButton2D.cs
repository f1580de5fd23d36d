/*
 * Menu button on a uGUI Button. It caches the Button, the Image, an optional child Text2D label
 * and an optional SwapButton2D. Pointer events reach the overridable onPress, onRelease and
 * onClick hooks only while the Button is interactable. setEnabled marks the button usable or not
 * and updates SwapButton2D's look, while setActivated can make it interactable only when it is
 * also enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Image), typeof(Button))]
public class MenuButton2D : RectTransform2D, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
	public enum Types
	{
		Back,
		Play,
		MoreGames,
		Pause,
		Continue,
		Retry,
		Home,
        OtherGames,
		Facebook,
		Share,
		Social,
		Settings,
		Achievements,
		Yes,
		No,
		Sound,
		Music,
		Policy,
		Newsletter,
        RetryAds,
        ContinueAds,
        Shop,
        ResetGame,
        Connect,
        Leaderboard,
        Close,
        AppOfTheDay,
        NoAsk,
        YesAds,
        NoAds,
        Ok,
	}

	public Types type;
    public string labelRes;

    protected Button _button;
    protected Image _image;
    protected Text2D _text;
    protected SwapButton2D _swap;
    protected bool _enabled = true;

    protected override void Awake()
    {
        base.Awake();

        _button = GetComponent<Button>();
        _image = GetComponent<Image>();

        _text = GetComponentInChildren<Text2D>();
        _swap = GetComponent<SwapButton2D>();

        // The label is translated at startup only when a resource key is set and a child label
        // exists.
        if (!string.IsNullOrEmpty(labelRes)
            && _text != null)
        {
            setResLabel(labelRes);
        }
    }

    public bool activated
    {
        get { return _button.interactable; }
        set { setActivated(value); }
    }

    public Text2D label { get { return _text; } }
	public Image image { get { return _image; } }

    public void activate()
    {
        setActivated(true);
    }

    public void deactivate()
    {
        setActivated(false);
    }

    public void enable()
    {
        setEnabled(true);
    }

    public void disable()
    {
        setEnabled(false);
    }

    public void setActivated(bool active)
    {
        // Example: after disable(), activate() leaves interactable false; only enable() brings it
        // back.
        _button.interactable = active && _enabled;
    }

    public void setEnabled(bool value)
    {
        _enabled = value;
        // Passing the same value means enabling also activates the button and disabling
        // deactivates it.
        setActivated(value);

        if (value)
        {
            if (_swap != null)
                _swap.setUp();
        }
        else
        {
            if (_swap != null)
                _swap.setDisabled();
        }
    }

    public bool isEnabled()
    {
        return _enabled;
    }
	
	public virtual void OnPointerDown( PointerEventData eventData )
	{
        if (!_button.interactable)
            return;

        onPress();
	}

	public virtual void OnPointerUp( PointerEventData eventData )
    {
        if (!_button.interactable)
            return;

        onRelease();
	}

	public virtual void OnPointerClick( PointerEventData eventData )
	{
        if (!_button.interactable)
            return;


        onClick();
	}


	protected virtual void onPress()
	{
        // Each accepted press plays the menu push sound through SoundManager, even if the press
        // never becomes a click.
        SoundManager.Instance.PlaySound(SoundManager.Instance.menuPush, 0f);
	}

	protected virtual void onRelease()
	{

	}

	protected virtual void onClick()
	{

	}

    protected virtual void onDisable()
    {

    }

    public void setLabel(string label)
    {
        _text.text = label;
    }

    public void setResLabel(string labelRes)
    {
        // Needs a child Text2D, since _text is used here without a check.
        _text.text = TextManager.translate[labelRes];
    }
}
