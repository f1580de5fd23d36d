/*
 * Gives plain properties over the transform's local position, scale and z rotation, so UI code can
 * set one axis without touching the others.
 */
using UnityEngine;

public class TransformUI : MonoBehaviour
{
    public float x
    {
        get { return transform.localPosition.x; }
        set 
        {
            // localPosition returns a copy, so the whole vector is rebuilt and assigned back.
            Vector3 temp = new Vector3(value, transform.localPosition.y, transform.localPosition.z);
            transform.localPosition = temp;
        }
    }

    public float y
    {
        get { return transform.localPosition.y; }
        set
        {
            Vector3 temp = new Vector3(transform.localPosition.x, value, transform.localPosition.z);
            transform.localPosition = temp;
        }
    }

    public float z
    {
        get { return transform.localPosition.z; }
        set
        {
            Vector3 temp = new Vector3(transform.localPosition.x, transform.localPosition.y, value);
            transform.localPosition = temp;
        }
    }

    public Vector3 position
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    public float scaleX
    {
        get { return transform.localScale.x; }
        set
        {
            // Only the chosen axis changes; the z scale is never touched by these setters.
            Vector3 temp = transform.localScale;
            temp.x = value;

            transform.localScale = temp;
        }
    }

    public float scaleY
    {
        get { return transform.localScale.y; }
        set
        {
            Vector3 temp = transform.localScale;
            temp.y = value;

            transform.localScale = temp;
        }
    }

    public float rotation
    {
        get { return transform.localEulerAngles.z; }
        // Writes only the z angle, so any x or y rotation is reset to 0.
        set { transform.localEulerAngles = new Vector3(0, 0, value); }
    }
	
	/// <summary>
	/// Keeps the current local z.
	/// </summary>
	public void setPosition ( float x, float y ) { position = new Vector3( x, y, z ); }
	public void setPosition ( float x, float y, float z ) { position = new Vector3( x, y, z ); }
	/// <summary>
	/// The parameter hides the property, so this.position is needed to reach it.
	/// </summary>
	public void setPosition ( Vector2 position ) { this.position = new Vector3( position.x, position.y, z ); }
	public void setPosition ( Vector3 position ) { this.position = position; }
}
