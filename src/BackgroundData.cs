using UnityEngine;

/// <summary>
/// One entry of Background.datas: the background tint and the scrolling foreground's look.
/// </summary>
[System.Serializable]
public class BackgroundData {
	public Color color1;
	public Texture2D texture;
	public Color color2;
	public float scale = 1;
	public Vector2 scroll;
}
