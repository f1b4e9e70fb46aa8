/*
 * Renders one generator card and routes its button to upgrades by the bulk amount. Bind attaches
 * a generator and its callbacks, wires the button and runs Update once; Update rewrites the texts,
 * progress and lock state every frame.
 */
using Cybevex.Clicker;
using UnityEngine;
using UnityEngine.UI;

public class UIGeneratorItem : MonoBehaviour
{
    public Generator generator;
    public Text name;
    public Image icon;
    public Text level;
    public Text cost;
    public Text income;
    public Slider progress;
    public Text lockedText;
    public Button upgradeButton;
    public GameObject newIndicator;

    /// <summary>
    /// The bulk amount is read every frame, so the cost text and the button follow the bulk toggles
    /// at once, for example "x10 1.5K".
    /// </summary>
    void Update()
    {
        var amount = generator.gameState.bulkManager.GetAmount(generator);
        var isUnlocked = generator.gameState.IsUnlocked(generator.spec);

        name.text       = generator.spec.name;
        icon.sprite     = generator.spec.icon;
        level.text      = generator.level.ToString();
        cost.text       = "x" + amount + " " + Utils.AbbreviateNumber(generator.UpgradeCost(amount));
        income.text     = Utils.AbbreviateNumber(generator.GetCPC() + generator.GetCPT());
        progress.value  = generator.progress;
        lockedText.text = generator.spec.unlockMessage;

        lockedText.gameObject.SetActive(!isUnlocked);
        // The button needs both an unlock and an affordable upgrade of the current bulk amount.
        upgradeButton.interactable = isUnlocked && generator.CanUpgrade(amount);
    }

    public void Bind(Generator generator)
    {
        this.generator = generator;
        // Plain assignment replaces any callbacks set before, so the generator reports only to the
        // card bound last.
        this.generator.onGeneratorUnlock = OnGeneratorUnlocked;
        this.generator.onLevelBonusChanged = OnLevelBonusChanged;
        upgradeButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnClick));
        // Running Update at once fills the texts before the first frame.
        this.Update();
    }

    private void OnClick()
    {
        // Read before Upgrade raises the level. The recruit metric is sent only when a level-0
        // generator's upgrade succeeds.
        var recruit = generator.level == 0;
        if (generator.Upgrade(generator.gameState.bulkManager.GetAmount(generator)) && recruit)
        {
            MetricsManager.GeneratorRecruit(generator);
        }
    }

    private void OnLevelBonusChanged()
    {
        MetricsManager.GeneratorLevelBonus(generator);
    }

    public void OnGeneratorUnlocked()
    {
        newIndicator.SetActive(true);
    }
}
