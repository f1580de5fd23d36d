// Plain stand-in of Unity's API: UnityEngine.EventSystems pointer interfaces.
namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Empty here; Unity's carries pointer position, button and the like.
	/// </summary>
	public class PointerEventData { internal PointerEventData() { } }
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}
