/*
 * Opens the drawer on one tab's panel at a time. Show hides the current tab's panel, shows the
 * new one and opens the drawer; HideCurrent closes the drawer and remembers the closed tab as the
 * previous one, which an upward swipe reopens.
 */
using UnityEngine;

public class UITabManager : MonoBehaviour
{
    public UIDrawer drawer;
    public UITabButton currentTab;
    public UITabButton previousTab;

    public void Show(UITabButton tab)
    {
        if (currentTab)
        {
            currentTab.panel.SetActive(false);
        }
        tab.panel.SetActive(true);
        drawer.Show();
        currentTab = tab;
    }

    public void HideCurrent()
    {
        if (currentTab)
        {
            currentTab.panel.SetActive(false);
        }
        drawer.Hide();
        previousTab = currentTab;
        currentTab = null;
    }
}
