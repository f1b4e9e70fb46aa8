/*
 * Renders one booster card and routes its button to activation. Bind attaches a booster and
 * registers the unlock callback. It wires the button either directly or through an added AdButton
 * for ad-paid boosters, then runs Update once. Every frame, Update rewrites the texts and lock
 * visuals, sets interactability, and chooses which action object (buy, watch or activate) is
 * visible. The active and cooldown states override that choice by hiding all three.
 */
using Cybevex.Clicker;
using static Cybevex.Clicker.BoosterSpec;
using UnityEngine;
using UnityEngine.UI;

public class UIBoosterItem : MonoBehaviour
{
    public Booster booster;
    public Text name;
    public Image icon;
    public Text cost;
    public Button boosterButton;
    public GameObject activate;
    public GameObject watch;
    public GameObject buy;
    public GameObject newIndicator;
    public Text activeTimer;
    public Text cooldownTimer;
    public Text description;
    public Text lockedText;
    public GameObject infoPanel;
    public Text lockIcon;
    public GameObject buttonText;

    void Update()
    {
        // Every reference here needs booster to be set, so Bind must run before the card's first
        // active frame.
        var isBoosterAvailable = booster.CanActivate();
        var type = booster.spec.type;
        var paymentType = booster.spec.paymentType;
        var isUnlocked = (booster.gameState.IsUnlocked(booster.spec));

        name.text        = booster.spec.boostName;
        icon.sprite      = booster.spec.icon;
        cost.text        = booster.spec.gems.ToString();
        description.text = booster.spec.description;
        lockedText.text  = booster.spec.unlockMessage;

        lockedText.gameObject.SetActive(!isUnlocked);
        lockIcon.gameObject.SetActive(!isUnlocked);
        infoPanel.SetActive(isUnlocked);
        buttonText.SetActive(isUnlocked);

        // A watch-paid booster is clickable only while an ad is ready. A locked or unavailable
        // booster is never clickable.
        if (isBoosterAvailable && isUnlocked)
        {
            if (paymentType == BoosterSpec.PaymentType.Video)
            {
                boosterButton.interactable = Main.adManager.IsReady();
            }
            else
            {
                boosterButton.interactable = true;
            }
        }
        else 
        {
            boosterButton.interactable = false;
        }
        
        // CHROME: Pay gems
        if (type == BoosterType.TimeWarp && paymentType == PaymentType.Gems && isUnlocked)
        {
            // These blocks are separate ifs with mutually exclusive conditions. A locked booster,
            // or a type and payment pair not listed, leaves the three action objects as they were
            // on the previous frame.
            buy.SetActive(true);
            watch.SetActive(false);
            activate.SetActive(false);
        }
        // CHROME: Activate
        if (type == BoosterType.TimeWarp && paymentType == PaymentType.Normal && isUnlocked)
        {
            buy.SetActive(false);
            watch.SetActive(false);
            activate.SetActive(true);
        }
        // CHROME: Show on active
        if (type == BoosterType.BoosterBoost && paymentType == PaymentType.Normal && isUnlocked)
        {
            buy.SetActive(false);
            watch.SetActive(false);
            activate.SetActive(true);
        }
        // CHROME: Watch ad
        if (type == BoosterType.BoosterRecharge && paymentType == PaymentType.Video && isUnlocked)
        {
            buy.SetActive(false);
            watch.SetActive(true);
            activate.SetActive(false);
        }
        // CHROME: Pay gems
        if (type == BoosterType.TimeBooster && paymentType == PaymentType.Gems && isUnlocked)
        {
            buy.SetActive(true);
            watch.SetActive(false);
            activate.SetActive(false);
        }
        // CHROME: Watch ad
        if (type == BoosterType.TimeBooster && paymentType == PaymentType.Video && isUnlocked)
        {
            buy.SetActive(false);
            watch.SetActive(true);
            activate.SetActive(false);
        }
        // CHROME: Show on active
        if (type == BoosterType.TimeBooster && paymentType == PaymentType.Normal && isUnlocked)
        {
            buy.SetActive(false);
            watch.SetActive(false);
            activate.SetActive(true);
        }

        // Runs after the payment chrome, so an active booster always hides every action button.
        // The counter plus one is formatted, so a counter of 0 is shown as 1.
        if (booster.active)
        {
            activate.SetActive(false);
            watch.SetActive(false);
            buy.SetActive(false);

            activeTimer.gameObject.SetActive(true);
            activeTimer.text = Utils.Countdown(booster.activeCounter + 1);
        }

        if (booster.cooldown)
        {
            activate.SetActive(false);
            watch.SetActive(false);
            buy.SetActive(false);
               
            // Clears the active timer for a booster that has just moved from active to cooldown.
            activeTimer.gameObject.SetActive(false);
        
            cooldownTimer.gameObject.SetActive(true);
            cooldownTimer.text = Utils.Countdown(booster.cooldownCounter + 1);
        }

        // Both timers are hidden only in this state.
        if (booster.notactive)
        {
            activeTimer.gameObject.SetActive(false);
            cooldownTimer.gameObject.SetActive(false);
        }
    }

    public void Bind(Booster booster)
    {
        this.booster = booster;
        // The callback is assigned rather than added, so only the most recently bound card gets
        // this booster's unlock notice.
        this.booster.onBoosterUnlock = OnBoosterUnlocked;

        if (this.booster.spec.paymentType == BoosterSpec.PaymentType.Video)
        {
            // Every call adds another AdButton and another listener, so a second Bind on the same
            // card doubles activation.
            var adButton = boosterButton.gameObject.AddComponent<AdButton>();
            // Update already combines ad readiness with booster availability and lock state, so
            // AdButton must not overwrite interactable.
            adButton.updateInteractable = false;    
            adButton.onAdSeen.AddListener(new UnityEngine.Events.UnityAction(this.OnClick));
        }
        else
        {
            SetOnClick();
        }
        this.Update(); //toggle visibility and interactability without needing to wait for the next update cycle
    }

    private void SetOnClick()
    {
        if (boosterButton)
        {
            boosterButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnClick));
        }
    }
    
    /// <summary>
    /// Shared activation path. For ad-paid boosters it runs only after AdButton reports that the ad
    /// was seen.
    /// </summary>
    private void OnClick()
    {
        booster.Activate();
        Debug.Log($"{booster.spec.name}");
        MetricsManager.BoosterActivated(booster);
    }

    public void OnBoosterUnlocked()
    {
        // Unlocking these four ids never shows the new indicator. Any other id turns it on, and
        // nothing in this class turns it off.
        if (booster.spec.id == "turbo-drive" || booster.spec.id == "calathon" || booster.spec.id == "mega-tapathon" || booster.spec.id == "time-warp")
        {
            return;
        }
        newIndicator.SetActive(true);
    }
}
