/*
 * Links a button to the rewarded-ad manager. A click shows an ad, and onAdSeen fires only if the
 * callback reports it was seen. Each frame it polls readiness, logs an offer metric when readiness
 * turns on, and can mirror readiness into interactable.
 */
using Cybevex.Clicker;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AdButton : MonoBehaviour
{
    private Button button;
    private bool prevAdReady;
    public UnityEvent onAdSeen = new UnityEvent();
    public bool updateInteractable = true;

    private void Start()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(new UnityAction(OnClick));
    }

    private void Update()
    {
        var isAdReady = Main.adManager.IsReady();
        
        if (!prevAdReady && isAdReady)
        {
            MetricsManager.AdOffer();
        }
        if (updateInteractable) 
        {
            button.interactable = isAdReady;
        }
        
        // This starts false, so an ad that is already ready on the first frame also counts as an
        // offer.
        prevAdReady = isAdReady;
    }
    
    public void OnClick()
    {
        Main.adManager.Show(OnAdFinished);
    }

    public void OnAdFinished(bool seen)
    {
        if (seen)
        {
            onAdSeen.Invoke();
        }
    }
}
