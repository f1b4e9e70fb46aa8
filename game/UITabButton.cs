/*
 * A tab of the drawer; its panel is the content that the tab shows.
 */
using UnityEngine;

public class UITabButton : MonoBehaviour
{
    public GameObject panel;
}
