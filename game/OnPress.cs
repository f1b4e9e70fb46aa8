using UnityEngine;
using UnityEngine.EventSystems;

public class OnPress : MonoBehaviour, IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        var aobj = Camera.main.transform.parent.GetComponent<Animation>();
        if (aobj)
        {
            aobj.Play();
        }
    }
}
