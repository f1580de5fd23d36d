/*
 * Turns a press on a UI object into a drag gesture. pointerDown records the world-space press
 * point and the object's IDraggableUI. Update then calls OnStartDrag once the pointer moves
 * farther than dragZone, and OnDrag on each later movement. pointerUp or cancelDrag ends the
 * gesture and clears the state. Positions go through CameraUI.camera, so that camera must be set
 * up first.
 */
using UnityEngine;

public class DragSystemUI : MonoBehaviour 
{
	public int dragZone = 4;

	private bool _pressed;
	private bool _dragged;
	private Vector2 _oldPosition;
    private static GameObject _target = null;

    public static Vector2 pressPosition { get; private set; }

    private static IDraggableUI _draggable;

	private static DragSystemUI _instance;
	public static DragSystemUI Instance
	{
		get
		{
			if ( _instance == null )
			{
				_instance = GameObject.FindObjectOfType<DragSystemUI>();
			}
			
			return _instance;
		}
	}
	
	private void Awake()
	{
		if ( _instance == null )
		{
			_instance = this;
		}
	}
	
	private void Update()
	{
		if ( !_pressed )
			return;
		
		if ( !positionChange() )
			return;
		
		if ( !_dragged )
		{
			Vector2 worldPosition = CameraUI.camera.ScreenToWorldPoint(Input.mousePosition);
			// dragZone is in world units; with CameraUI's sizing one unit is one virtual pixel, so
			// the default 4 needs the pointer to leave a 4-pixel radius around the press.
			if ( Vector2.Distance( pressPosition, worldPosition ) > dragZone )
			{
				_dragged = true;
				_draggable.OnStartDrag();
			}
		}
		else
		{
			_draggable.OnDrag();
		}
	}

    public static GameObject draggedObject
    {
        get { return _target; }
    }

    public void pointerDown( GameObject target )
	{
        pressPosition = CameraUI.camera.ScreenToWorldPoint(Input.mousePosition);
		_oldPosition = pressPosition;
		_pressed = true;

        _target = target;
        _draggable = target.GetComponent<IDraggableUI>();
	}
	
	public void pointerUp()
	{
		if ( _dragged )
		{
			dropping();
		}

		reinit();
	}

	public void cancelDrag()
	{
		if ( !_dragged )
			return;

		_draggable.OnStopDrag();
		reinit();
	}

	private void reinit()
	{
		_pressed = false;
		_dragged = false;
        _target = null;
		_draggable = null;
		_oldPosition = Vector2.zero;
	}
	
	private bool positionChange()
	{
		Vector2 newPosition = CameraUI.camera.ScreenToWorldPoint(Input.mousePosition);
		// Also records the new position, so each frame compares against the previous frame, not
		// the press point.
		if ( newPosition != _oldPosition )
		{
			_oldPosition = newPosition;
			return true;
		}
		
		return false;
	}

	private void dropping()
    {
		var position = CameraUI.camera.ScreenToWorldPoint(Input.mousePosition);
        // A zero direction makes the raycast test only the drop point itself, returning the
        // collider under the pointer, if any.
        RaycastHit2D hit = Physics2D.Raycast(position, Vector2.zero, Mathf.Infinity);
        
        if (hit.collider != null)
        {
            _draggable.OnDrop(hit.collider.gameObject);
        }
        else
        {
            _draggable.OnDropOut();
        }
	}
}
