/*
 * Renders one level (body part) card. Its button buys an unbought level, or loads a bought one,
 * and loads its environment either way. Update rewrites the texts and state every frame.
 */
using Cybevex.Clicker;
using UnityEngine;
using UnityEngine.UI;

public class UILevelItem : MonoBehaviour
{
    public Level level;
    public Text name;
    public Image icon;
    public Text cost;
    public Text lockedText;
    public GameObject purchased;
    public GameObject current;
    public Button purchaseButton;
    public GameObject newIndicator;

    void Update()
    {
        var isUnlocked = level.gameState.IsUnlocked(level.spec);
        var isCurrent = Main.environmentManager.IsCurrent(level);

        name.text       = level.spec.name;
        icon.sprite     = level.spec.icon;
        cost.text       = Utils.AbbreviateNumber(level.PurchaseCost());
        lockedText.text = level.spec.unlockMessage;

        lockedText.gameObject.SetActive(!isUnlocked);
        // Once a level is bought its cost is hidden and "infected" shows.
        cost.gameObject.SetActive(!level.purchased);
        purchased.SetActive(level.purchased);
        current.SetActive(isCurrent);
        // A bought level can only be pressed while it is not current, to load it again; an
        // unbought one needs an unlock and CanBuy.
        purchaseButton.interactable = level.purchased ? !isCurrent : isUnlocked && level.CanBuy();
    }

    public void Bind(Level level)
    {
        this.level = level;
        // Assignment replaces any earlier unlock callback on this level.
        this.level.onLevelUnlock = OnLevelUnlocked;
        purchaseButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnClick));
        this.Update();
    }

    private void OnClick()
    {
        if (!level.purchased)
        {
            // A failed purchase returns before loading anything. LevelStart is sent only on a
            // successful purchase, never on a reload.
            if (!level.Purchase())
                return;
            MetricsManager.LevelStart(level);
        }
        Main.environmentManager.LoadEnvironment(level);
    }

    public void OnLevelUnlocked()
    {
        newIndicator.SetActive(true);
    }
}
