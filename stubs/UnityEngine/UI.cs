// Plain stand-in of Unity's API: uGUI components (data holders), UnityEvent, CanvasGroup, text enums.
namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperRight, MiddleLeft, MiddleRight, LowerLeft, LowerRight }
	public enum HorizontalWrapMode { Wrap, Overflow }
	public enum VerticalWrapMode { Truncate, Overflow }
	public sealed class CanvasGroup : Behaviour { public float alpha { get; set; } = 1; }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public class UnityEvent
	{
		UnityAction calls;
		public void AddListener(UnityAction call) { calls += call; }
		public void Invoke() { calls?.Invoke(); }
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : MonoBehaviour { public Color color { get; set; } = Color.white; }
	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
		public float fillAmount { get; set; } = 1;
	}
	public class RawImage : Graphic { public Texture texture { get; set; } }
	public class Text : Graphic
	{
		public string text { get; set; } = "";
		public TextAnchor alignment { get; set; }
		public int fontSize { get; set; } = 14;
		public HorizontalWrapMode horizontalOverflow { get; set; }
		public VerticalWrapMode verticalOverflow { get; set; }
		/// <summary>
		/// Sizes here come from character and line counts times fontSize, not from font metrics as
		/// in Unity.
		/// </summary>
		public float preferredWidth { get { return (text ?? "").Length * fontSize * 0.5f; } }
		public float preferredHeight { get { return ((text ?? "").Split('\n').Length) * fontSize * 1.15f; } }
	}
	public class Selectable : MonoBehaviour { public bool interactable { get; set; } = true; }
	public class Button : Selectable
	{
		public class ButtonClickedEvent : Events.UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}
	public class Shadow : MonoBehaviour { public Color effectColor { get; set; } = new Color(0, 0, 0, 0.5f); }
	public class Outline : Shadow { }
}
