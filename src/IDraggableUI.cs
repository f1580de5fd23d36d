using UnityEngine;

/// <summary>
/// What DragSystemUI tells the object it drags.
/// </summary>
public interface IDraggableUI
{
    void OnStartDrag();
    void OnDrag();
    void OnStopDrag();
    void OnDrop(GameObject dropTarget);
    void OnDropOut();
}
