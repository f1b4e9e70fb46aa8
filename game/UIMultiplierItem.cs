/*
 * Renders one mutation card with its cost in its own currency: calories for Normal mutations,
 * gems for Special ones. Its button upgrades the mutation. Update rewrites it every frame.
 */
using Cybevex.Clicker;
using UnityEngine;
using UnityEngine.UI;

public class UIMultiplierItem : MonoBehaviour
{
    public Multiplier multiplier;
    public Text name;
    public Image icon;
    public Text benefitText;
    public Text level;
    public Text cost;
    public Image currencyIcon;
    public Text lockedText;
    public Button purchaseButton;
    public GameObject newIndicator;

    void Update()
    {
        var isUnlocked = multiplier.gameState.IsUnlocked(multiplier.spec);

        name.text           = multiplier.spec.name;
        icon.sprite         = multiplier.spec.icon;
        benefitText.text    = multiplier.spec.benefitText;
        level.text          = multiplier.level.ToString();
        // The cost and its currency icon both come from the mutation's spec, so one card layout
        // serves both currencies.
        cost.text           = Utils.AbbreviateNumber(multiplier.UpgradeCost());
        currencyIcon.sprite = multiplier.spec.currencyIcon;
        lockedText.text     = multiplier.spec.unlockMessage;

        lockedText.gameObject.SetActive(!isUnlocked);
        // The button needs the mutation to be unlocked and its next upgrade to be affordable.
        purchaseButton.interactable = isUnlocked && multiplier.CanUpgrade();
    }

    public void Bind(Multiplier multiplier)
    {
        this.multiplier = multiplier;
        // Assignment replaces any earlier unlock callback on this mutation.
        this.multiplier.onMultiplierUnlock = OnMultiplierUnlocked;
        purchaseButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnClick));
        // Update runs at once so the card is filled before the first frame.
        this.Update();
    }

    private void OnClick()
    {
        // The metric is sent only when Upgrade reports success.
        if (multiplier.Upgrade())
        {
            MetricsManager.MutationBought(multiplier);
        }
    }

    public void OnMultiplierUnlocked()
    {
        newIndicator.SetActive(true);
    }
}
