/*
 * Turns long, mostly vertical drags into show and hide commands on a UITabManager. If none is
 * assigned, it is taken from the parents. Only the end of the drag is examined.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SwipeTracker : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    public UITabManager tabManager;
    private UITabButton tabButton;
    
    void Start()
    {
        if (!tabManager) {
            tabManager = GetComponentInParent<UITabManager>();
        }
        tabButton = GetComponent<UITabButton>();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {        
        Vector2 pressPos = eventData.pressPosition; 
        Vector2 releasePos = eventData.position; 
        // The release point minus the press point, so a negative y means the finger moved down.
        Vector2 dragVec = releasePos - pressPos;
        float dist = dragVec.magnitude;

        // The drag must be longer than screen height / 6.6 and more vertical than horizontal. For
        // example, on a 1320-pixel-tall screen the threshold is 200 pixels.
        if (Mathf.Abs(dist) > Screen.height / 6.6 && Mathf.Abs(dragVec.y) > Mathf.Abs(dragVec.x))
        {
            //swipe down (hide)
            if (tabManager.currentTab && dragVec.y < 0)
            {
                tabManager.HideCurrent();
            }
            //swipe up (show)
            else if (tabButton)
            {
                // This branch runs on an upward swipe, or on a downward swipe when no tab is open,
                // and shows this object's own tab button either way.
                tabManager.Show(tabButton);
            }
            //swipe up without button
           else if (tabManager.previousTab && dragVec.y >=0) 
            { 
                // With no tab button on this object, an upward swipe reopens the previous tab.
                tabManager.Show(tabManager.previousTab);
            }
        }
    }
}
