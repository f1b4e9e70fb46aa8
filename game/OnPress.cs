/*
 * On any pointer press on this object, plays the Animation on the main camera's parent if one
 * exists.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OnPress : MonoBehaviour, IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        var cameraAnimation = Camera.main.transform.parent.GetComponent<Animation>();
        if (cameraAnimation)
        {
            cameraAnimation.Play();
        }
    }
}
