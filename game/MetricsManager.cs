/*
 * Turns game events into Unity Analytics calls: game start, level start, generator level-ups,
 * booster and multiplier custom events, tutorial progress and ad lifecycle. Every method is static
 * and keeps no state, so callers such as Main.Load and ChangeTutorialState invoke them directly.
 */
using Cybevex.Clicker;

using UnityEngine;
using UnityEngine.Analytics;

public class MetricsManager
{
    public static void GameStart()
    {
        AnalyticsEvent.GameStart();
    }

    public static void LevelStart(Level level)
    {
        AnalyticsEvent.LevelStart(level.spec.id);
    }

    public static void GeneratorRecruit(Generator gen)
    {
        AnalyticsEvent.LevelStart(gen.spec.id);
    }

    public static void GeneratorLevelBonus(Generator gen)
    {
        AnalyticsEvent.LevelUp(gen.spec.id, gen.level);
    }

    public static void BoosterActivated(Booster booster)
    {
        // Custom events carry the spec id under "id"; multiplier purchases also add the level.
        string eventName = "booster_activated";
        var eventParams = new System.Collections.Generic.Dictionary<string, object>();
        eventParams.Add("id", booster.spec.id);
        AnalyticsEvent.Custom(eventName, eventParams);
    }

    public static void MutationBought(Multiplier multiplier)
    {
        string eventName = "multiplier_bought";
        var eventParams = new System.Collections.Generic.Dictionary<string, object>();
        eventParams.Add("id", multiplier.spec.id);
        eventParams.Add("level", multiplier.level);
        AnalyticsEvent.Custom(eventName, eventParams);
    }

    public static void TutorialStep(TutorialState state)
    {
        // Tap also starts and Completed also completes the tutorial. Every state, those two
        // included, is then reported as a step numbered by its enum value.
        if (state == TutorialState.Tap)
        {
            AnalyticsEvent.TutorialStart("tutorial", null);
        } 
        else if (state == TutorialState.Completed)
        {
            AnalyticsEvent.TutorialComplete("tutorial", null);
        }

        AnalyticsEvent.TutorialStep((int)state, "tutorial", null);
    }

    public static void AdOffer()
    {
        AnalyticsEvent.AdOffer(true, null, null);
    }

    public static void AdStart()
    {
        AnalyticsEvent.AdStart(true, null, null);
    }

    public static void AdComplete()
    {
        AnalyticsEvent.AdComplete(true, null, null);
    }
}
