/*
 * Fires tutorial callbacks when a set of game-state rules changes between failing and passing.
 * Awake records the starting result. Each DispatchEvents call, made from outside, re-checks the
 * rules. On a false-to-true change it invokes before and plays the optional sound; on
 * true-to-false it invokes after and destroys the object.
 */
using Cybevex.Clicker;
using UnityEngine;
using UnityEngine.Events;

public class TutorialElement : MonoBehaviour
{
    public LogRule[] unlockRules;

    public UnityEvent before;
    public UnityEvent after;
    
    bool rulesFulfilled;
    public UIDrawer drawer;

    private SFXTrigger tutorialSFX;

    public bool tutorialEntryPoint;

    private bool initialized;
    
    public void Awake()
    {
        rulesFulfilled = Check();
        tutorialSFX = GetComponent<SFXTrigger>();
        initialized = true;
    }

    public void DispatchEvents()
    {
        bool prev = rulesFulfilled;
        rulesFulfilled = Check();

        // The new result is already stored, so a change that happens while the drawer is open is
        // consumed and never fires later.
        if (drawer != null && drawer.active)
        {
            return;
        }
        if (before != null && prev == false && rulesFulfilled == true)
        {
            Debug.Log($"TutorialElement - Before is invoked {this.gameObject}");
            before.Invoke();
            if (tutorialSFX)
            {
                tutorialSFX.Play();
            }
        }
        else if (after != null && prev == true && rulesFulfilled == false)
        {
            Debug.Log($"TutorialElement - After is invoked {this.gameObject}");
            after.Invoke();
            Destroy(this.gameObject);
        }

    }

    /// <summary>
    /// An empty rule array yields true, and every rule is evaluated because there is no early exit.
    /// </summary>
    public bool Check()
    {
        bool fulfilled = true;
        foreach (LogRule logRule in unlockRules)
        {
            bool ruleFulfilled = logRule.Check(Main.gameState); 
            fulfilled = fulfilled && ruleFulfilled;
        }
        return fulfilled;
    }
}
