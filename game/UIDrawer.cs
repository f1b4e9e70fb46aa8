/*
 * Slides a panel by easing its RectTransform offsets toward target offsets. Start records the
 * layout offsets and height, computes the hidden targets and snaps to them, so the panel starts
 * hidden. Show, Hide and Toggle only change the targets and swap the show and hide buttons; Update
 * does the motion. The public active flag is read by tutorial steps to hold back their events
 * while the drawer is open.
 */
using Cybevex.Clicker;
using UnityEngine;

public class UIDrawer : MonoBehaviour
{
    public float speed = 100;
    public Mode mode;
    
    public enum Mode { YMinus, HeightMinus }

    public GameObject showButton;
    public GameObject hideButton;

    private Vector2 initialMax;
    private Vector2 initialMin;
    private float initialHeight;
    
    private RectTransform rect;
    
    private Vector2 targetMax;
    private Vector2 targetMin;
    
    [System.NonSerialized]
    public bool active;

    void Start()
    {
        rect = GetComponent<RectTransform>();
        initialMax = rect.offsetMax;
        initialMin = rect.offsetMin;
        initialHeight = rect.rect.height;
        // Hide reads rect and the initial values, so it must follow these assignments. Calling
        // Show or Hide before Start would use a null rect.
        Hide();
        rect.offsetMax = targetMax;
        rect.offsetMin = targetMin;
    }

    void Update()
    {
        // Lerp clamps t to 1. At speed 100 and 60 fps, t is about 1.67, so the panel jumps in one
        // frame; lower speeds give visible easing.
        rect.offsetMax = Vector2.Lerp(rect.offsetMax, targetMax, Time.deltaTime * speed);
        rect.offsetMin = Vector2.Lerp(rect.offsetMin, targetMin, Time.deltaTime * speed);
    }

    public void Show()
    {
        switch (mode)
        {
            case Mode.YMinus:
                // Both modes restore the initial y offsets and leave x at its current value.
                targetMax = new Vector2(rect.offsetMax.x, initialMax.y);
                targetMin = new Vector2(rect.offsetMin.x, initialMin.y);
                break;
            case Mode.HeightMinus:
                targetMax = new Vector2(rect.offsetMax.x, initialMax.y);
                targetMin = new Vector2(rect.offsetMin.x, initialMin.y);
                break;
        }
        active = true;
        if (showButton) 
        {
            showButton.SetActive(false);
        }

        if (hideButton)
        {
            hideButton.SetActive(true);
        }
    }

    public void Hide()
    {
        switch (mode)
        {
            case Mode.YMinus:
                // Moves each edge below its initial position by the panel height. For example, an
                // initial offsetMax.y of -20 or 20 with height 300 gives -320.
                targetMax = new Vector2(rect.offsetMax.x, -(Mathf.Abs(initialMax.y) + initialHeight));
                targetMin = new Vector2(rect.offsetMin.x, -(Mathf.Abs(initialMin.y) + initialHeight));
                break;
            case Mode.HeightMinus:
                targetMax = new Vector2(rect.offsetMax.x, rect.offsetMax.y);
                // Keeps the top edge where it is and raises the bottom edge by the recorded
                // height, which shrinks the panel. For example, initialMin.y 0 with height 300
                // gives 300.
                targetMin = new Vector2(rect.offsetMin.x, initialMin.y + initialHeight);
                break;
        }
        active = false;
        if (showButton)
        {
            showButton.SetActive(true);
        }

        if (hideButton)
        {
            hideButton.SetActive(false);
        }
    }

    public void Toggle()
    {

        if (active)
        {
            Hide();
        }
        else
        {
            Show();
        }
    }
}
