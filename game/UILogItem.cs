/*
 * Renders one journal entry; its button opens and closes the entry's text.
 */
using Cybevex.Clicker;
using UnityEngine;
using UnityEngine.UI;

public class UILogItem : MonoBehaviour
{
    public LogEvent logEvent;
    public Text entryName;
    public Image icon;
    public Text text;
    public Button button;
    public GameObject newIndicator;

    void Update()
    {
        // All three texts are rewritten every frame, even while the entry text is hidden.
        entryName.text = logEvent.spec.entryName;
        icon.sprite    = logEvent.spec.icon;
        text.text      = logEvent.spec.text;
    }

    public void Bind(LogEvent logEvent)
    {
        this.logEvent = logEvent;
        // Assignment replaces any earlier unlock callback on this entry.
        this.logEvent.onLogEventUnlock = OnLogEventUnlocked;
        button.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnClick));
        this.Update();
    }

    private void OnClick()
    {
        // Each press flips the text's own active flag. The prefab starts it hidden, so the first
        // press opens it.
        text.gameObject.SetActive(!text.gameObject.activeSelf);
    }

    public void OnLogEventUnlocked()
    {
        newIndicator.SetActive(true);
    }
}
