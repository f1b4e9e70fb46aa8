/*
 * Records whether a drag on this object is in progress: set on drag begin, cleared on drag end,
 * and read through isScrolling.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DetectScrollRect: MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    private bool scrolling;

    public void OnBeginDrag(PointerEventData eventData)
    {
        scrolling = true;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        scrolling = false;
    }

    public bool isScrolling() => scrolling;

}
