/*
 * Swaps a button's background sprite and the colour of its icon and label between up, down and
 * disabled looks. These follow the pointer as it presses, releases, leaves and re-enters. Needs a
 * Button on the same object, whose interactable flag gates press and release.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SwapButton2D : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
	public bool byPassContent;

	[Header ( "Elements" )]
	public Image background;
	public Image icon;
	public Text label;
	
	[Header ( "Background" )]
	public Sprite backgroundUp;
	public Sprite backgroundDown;
    public Sprite backgroundDisabled;

	[Header ( "Colors" )]
	public Color contentColorUp = Color.white;
	public Color contentColorDown = Color.grey;
	public Color contentColorDisabled = Color.grey;
	
	private bool _down = false;
	private Button _button;

	private void Awake ()
	{
        _button = GetComponent<Button>();
	}

	private void OnEnable ()
	{
		// Clears a press left over from before the object was disabled, so it starts in the up
		// look.
		_down = false;

		setUp();
	}

	public void OnPointerDown ( PointerEventData data )
	{
		if (!_button.interactable)
			return;

		_down = true;
		setDown();
	}

	public void OnPointerUp ( PointerEventData data )
	{
		if (!_button.interactable)
			return;

		_down = false;
		setUp();
	}

	public void OnPointerEnter ( PointerEventData data )
	{
		// While the press is held, leaving shows the up look and coming back shows down again.
		if ( _down ) 
		{
			setDown();
		}
	}

	public void OnPointerExit ( PointerEventData data )
	{
		if ( _down ) 
		{
			setUp();
		}
	}

	public void setUp ()
	{
		if ( background != null )
			background.sprite = backgroundUp;

		// With byPassContent on, only the background changes; icon and label colours stay as they
		// are.
		if ( byPassContent )
			return;

		if ( icon != null )
			icon.color = contentColorUp;

		if ( label != null )
			label.color = contentColorUp;
	}

	public void setDown ()
	{
		if ( background != null )
			background.sprite = backgroundDown;

		if (byPassContent)
			return;

		if (icon != null)
			icon.color = contentColorDown;
		
		if (label != null)
			label.color = contentColorDown;
	}

    public void setDisabled()
    {
        if (background != null)
            background.sprite = backgroundDisabled;

        if (byPassContent)
            return;

        if (icon != null)
            icon.color = contentColorDisabled;

        if (label != null)
            label.color = contentColorDisabled;
    }
}
