/*
 * Spreads the option buttons evenly across the screen width and plays, rewinds or ends all of
 * their animations together.
 */
using UnityEngine;

public class OptionButtons : MonoBehaviour
{
	public AnimatedButton2D[] buttons;

	public void Awake()
	{
		initbuttons();
	}

	private void initbuttons()
	{
		int distance;
		if( !GameManager.isAmazon() ) {
			// Integer division: a width of 810 with 4 buttons gives 202 per slot.
			distance = CameraUI.width/buttons.Length;

			for( int i=0; i<buttons.Length; i++ ) {
				if( buttons[i] == null ) {
					continue;
				}

				// Each button sits at the centre of its slot, shifted by CameraUI.mWidth: slot i
				// lands at distance/2 + i*distance - mWidth. The same offset is added to the start
				// and end positions, so the animation keeps its shape.
				Vector2 offset = new Vector2(distance/2f + i*distance - CameraUI.mWidth, 0);
				buttons[i].endPosition += offset;
				buttons[i].startPosition += offset;

				buttons[i].transform.localPosition = offset;

            }
		}
		else {
			// When GameManager.isAmazon() is true, the first two buttons are hidden and the rest
			// share the full width, so slot 0 holds buttons[2].
			distance = CameraUI.width/(buttons.Length-2);
			
			for( int i=2; i<buttons.Length; i++ ) {
                
                int index = i-2;
				Vector2 offset = new Vector2(distance/2f + index*distance - CameraUI.mWidth, 0);
				buttons[i].endPosition += offset;
				buttons[i].startPosition += offset;

				buttons[i].transform.localPosition = offset;
            }

            buttons[0].visible = false;
            buttons[1].visible = false;
		}
	}

	public void setActivated( bool active )
	{
		foreach( AnimatedButton2D button in buttons ) {
			if( button != null ) {
				button.setActivated(active);
			}
		}
	}

	public void show()
	{
		for( int i=0; i<buttons.Length; i++ ) {
			if( buttons[i] != null ) {
				buttons[i].animation.playForward();
			}
		}
	}

	public void setToStartState()
	{
		for( int i=0; i<buttons.Length; i++ )  {
            if( buttons[i] != null ) {
				buttons[i].animation.setToStart();
			}
		}
	}

	public void setToFinalState()
	{
		for( int i=0; i<buttons.Length; i++ ) {
			if( buttons[i] != null ) {
				buttons[i].animation.setToEnd();
			}
		}
	}
}
