/*
 * Colors a Text from the first state source found each frame, in this order: the target's active
 * flag, then the parent button's interactable, then the parent toggle's isOn. If none of these
 * exists, the text gets the inactive color.
 */
using Cybevex.Clicker;
using UnityEngine;
using UnityEngine.UI;

public class TextColor : MonoBehaviour
{
    public Color activeColor;
    public Color inactiveColor;

    public GameObject target;
    
    private Button button;
    private Text text;
    private Toggle toggle;

    void Start()
    {
        text = GetComponent<Text>();
        button = GetComponentInParent<Button>();
        toggle = GetComponentInParent<Toggle>();
    }

    // Update is called once per frame
    void Update()
    {
        var active = false;
        
        if (target)
        {
            // activeSelf ignores the parents' state, so a target hidden only through an inactive
            // parent still counts as active.
            active = target.activeSelf;
        } 
        else if (button)
        {
            active = button.interactable;
        }
        else if (toggle)
        {
            active = toggle.isOn;
        }

        text.color = active ? activeColor : inactiveColor;

    }
}
