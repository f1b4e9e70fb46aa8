/*
 * Drives a button for one booster, which Start looks up from the game state by spec. UpdateActive
 * is called from outside and computes whether the booster can activate; a watch-paid booster also
 * needs a ready ad. Depending on type, the result either shows or hides the object or sets
 * interactable.
 */
using Cybevex.Clicker;
using UnityEngine;
using UnityEngine.UI;

public class BoosterButton : MonoBehaviour
{
    public BoosterSpec spec;
    public BoosterButtonType type;

    private Booster booster;
    private Button button;
    
    void Start()
    {
        // Until Start runs, booster and button are null, so UpdateActive and Activate must not be
        // called earlier.
        booster = Main.gameState.boosters[spec];
        button = GetComponent<Button>();
    }

    public enum BoosterButtonType { SetActive, SetInteractable }

    public void UpdateActive()
    {
        bool interactionCheck;

        if (booster.spec.paymentType == BoosterSpec.PaymentType.Video)
        {
            interactionCheck = booster.CanActivate() && Main.adManager.IsReady();
        }
        else
        {
            interactionCheck = booster.CanActivate();
        }

        if (type == BoosterButtonType.SetActive)
        {
            gameObject.SetActive(interactionCheck);
        }
        else
        {
            button.interactable = interactionCheck;
        }
    }

    public void Activate() => booster.Activate();
}
