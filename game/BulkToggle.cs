/*
 * Whenever the toggle changes, including when it is switched off, this sets the game's bulk-buy
 * mode to this toggle's mode.
 */
using Cybevex.Clicker;
using UnityEngine;
using UnityEngine.UI;

public class BulkToggle : MonoBehaviour
{
    public BulkManager.Mode mode;

    private Toggle toggle;

    // Start is called before the first frame update
    void Start()
    {
        toggle = GetComponent<Toggle>();
        toggle.onValueChanged.AddListener((bool b) =>
        {
            Main.gameState.bulkManager.SetMode(mode);
        });
    }
}
