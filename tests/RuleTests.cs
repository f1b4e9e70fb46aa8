/*
 * Checks each kind of the generator, level, multiplier, booster and log rules against a scene-free
 * GameState from NewState, with currency and total earnings both set to 10. Rules are built inline
 * and checked with Check(state). Some tests then change the state and check again to see the
 * result flip.
 */
using Cybevex.Clicker;
using UnityEngine;
using Xunit;
using static Cybevex.Clicker.LogRule.RuleType;

// Each rule class's kinds against a GameState over the shipped data.
public class RuleTests : GameTest
{
    readonly GameState state;
    /// <summary>
    /// unknown is a new spec outside the shipped data, so the state holds no Generator for it, and
    /// rules naming it must come out false rather than throw.
    /// </summary>
    readonly GeneratorSpec tapper, poxasaur, unknown = ScriptableObject.CreateInstance<GeneratorSpec>();
    readonly LevelSpec mouth, skin;

    public RuleTests()
    {
        state = NewState();
        (tapper, poxasaur, mouth, skin) = (Spec<GeneratorSpec>("tapper"), Spec<GeneratorSpec>("poxasaur"), Spec<LevelSpec>("mouth"), Spec<LevelSpec>("skin"));
        // Every generator and level gets an unlock callback that does nothing, as no scene is
        // loaded to react to unlocks.
        foreach (Generator g in state.generators.Values) g.onGeneratorUnlock = () => { };
        foreach (Level l in state.levels.Values) l.onLevelUnlock = () => { };
        // With both amounts at 10, a threshold of 10 passes and one of 11 fails.
        state.totalEarnings = state.currency = 10;
    }

    [Fact]
    public void GeneratorRule_EachKind()
    {
        bool Check(GeneratorRule rule) => rule.Check(state);
        // Tapper starts at level 1, so level 1 passes and level 2 fails; poxasaur is neither
        // visible nor unlocked yet.
        Assert.True(Check(new GeneratorRule { type = GeneratorRule.RuleType.GeneratorLevel, genSpec = tapper, level = 1 }));
        Assert.False(Check(new GeneratorRule { type = GeneratorRule.RuleType.GeneratorLevel, genSpec = tapper, level = 2 }));
        Assert.False(Check(new GeneratorRule { type = GeneratorRule.RuleType.GeneratorLevel, genSpec = unknown }));
        Assert.False(Check(new GeneratorRule { type = GeneratorRule.RuleType.GeneratorVisible, genSpec = poxasaur }));
        Assert.True(Check(new GeneratorRule { type = GeneratorRule.RuleType.GeneratorUnlocked, genSpec = tapper }));
        Assert.False(Check(new GeneratorRule { type = GeneratorRule.RuleType.GeneratorUnlocked, genSpec = poxasaur }));
        Assert.True(Check(new GeneratorRule { type = GeneratorRule.RuleType.TotalEarnings, totalEarnings = 10 }));
        Assert.False(Check(new GeneratorRule { type = GeneratorRule.RuleType.Currency, currency = 11 }));
        // LevelBought follows the purchased flag and passes once mouth is marked bought.
        Assert.False(Check(new GeneratorRule { type = GeneratorRule.RuleType.LevelBought, lvlSpec = mouth }));
        state.levels[mouth].purchased = true;
        Assert.True(Check(new GeneratorRule { type = GeneratorRule.RuleType.LevelBought, lvlSpec = mouth }));
    }

    [Fact]
    public void LevelRule_EachKind()
    {
        bool Check(LevelRule rule) => rule.Check(state);
        // Skin, the start level, is visible, while mouth is not yet visible, unlocked or bought.
        Assert.True(Check(new LevelRule { type = LevelRule.RuleType.LevelVisible, spec = skin }));
        Assert.False(Check(new LevelRule { type = LevelRule.RuleType.LevelVisible, spec = mouth }));
        Assert.False(Check(new LevelRule { type = LevelRule.RuleType.LevelUnlocked, spec = mouth }));
        Assert.False(Check(new LevelRule { type = LevelRule.RuleType.LevelBought, spec = mouth }));
        Assert.True(Check(new LevelRule { type = LevelRule.RuleType.GeneratorLevel, genSpec = tapper, level = 1 }));
        Assert.False(Check(new LevelRule { type = LevelRule.RuleType.GeneratorUnlocked, genSpec = unknown }));
        Assert.True(Check(new LevelRule { type = LevelRule.RuleType.GeneratorUnlocked, genSpec = tapper }));
        Assert.False(Check(new LevelRule { type = LevelRule.RuleType.TotalEarnings, totalEarnings = 11 }));
        Assert.True(Check(new LevelRule { type = LevelRule.RuleType.Currency, currency = 10 }));
        // Raising total earnings to 100 lets mouth's LevelUnlocked rule pass without any purchase.
        state.totalEarnings = 100;
        Assert.True(Check(new LevelRule { type = LevelRule.RuleType.LevelUnlocked, spec = mouth }));
    }

    [Fact]
    public void MultiplierRule_EachKind()
    {
        // GeneratorBought passes for tapper, which starts owned, and fails for poxasaur.
        Assert.True(new MultiplierRule { type = MultiplierRule.RuleType.GeneratorBought, genSpec = tapper }.Check(state));
        Assert.False(new MultiplierRule { type = MultiplierRule.RuleType.GeneratorBought, genSpec = poxasaur }.Check(state));
        Assert.False(new MultiplierRule { type = MultiplierRule.RuleType.LevelBought, lvlSpec = mouth }.Check(state));
        state.levels[mouth].purchased = true;
        Assert.True(new MultiplierRule { type = MultiplierRule.RuleType.LevelBought, lvlSpec = mouth }.Check(state));
    }

    [Fact]
    public void BoosterRule_EachKind()
    {
        Assert.False(new BoosterRule { type = BoosterRule.RuleType.LevelBought, spec = mouth }.Check(state));
        Assert.True(new BoosterRule { type = BoosterRule.RuleType.GeneratorLevel, genSpec = tapper, level = 1 }.Check(state));
        Assert.False(new BoosterRule { type = BoosterRule.RuleType.GeneratorLevel, genSpec = poxasaur, level = 1 }.Check(state));
        Assert.True(new BoosterRule { type = BoosterRule.RuleType.Currency, currency = 10 }.Check(state));
        Assert.False(new BoosterRule { type = BoosterRule.RuleType.TotalEarnings, totalEarnings = 11 }.Check(state));
    }

    [Fact]
    public void LogRule_EachKind()
    {
        var tapMultiplier = Spec<MultiplierSpec>("tap-multiplier");
        var autoTapper = Spec<MultiplierSpec>("happy-tapper");
        // One helper fills every field a LogRule kind can read, with mouth, tapper, tap-multiplier
        // and the Tap step as defaults, so each line names only the kind and the value it changes.
        // amount serves as both currency and gems.
        bool Check(LogRule.RuleType type, int level = 0, double amount = 0, MultiplierSpec mul = null, LevelSpec level_ = null) =>
            new LogRule { type = type, spec = level_ ?? mouth, genSpec = tapper, level = level, currency = amount, gems = amount, mulSpec = mul ?? tapMultiplier, tutorialState = TutorialState.Tap }.Check(state);
        Assert.False(Check(LevelBought));
        Assert.True(Check(LevelNotBought));
        Assert.True(Check(LevelUnlocked, level_: skin));
        Assert.True(Check(GeneratorUnlocked));
        Assert.False(Check(GeneratorBought));
        Assert.True(Check(GeneratorLevel, 1));
        // The UpTo kinds pass while the value is below the bound. Tapper at level 1 fails a bound
        // of 1 but passes 2, 10 calories fail UpToCurrency 9, and tap-multiplier passes
        // UpToMultiplierLevel 1.
        Assert.False(Check(UpToGeneratorLevel, 1));
        Assert.True(Check(UpToGeneratorLevel, 2));
        // AutotapperBought looks at mulSpec: it fails with tap-multiplier and passes with
        // happy-tapper.
        Assert.False(Check(AutotapperBought));
        Assert.True(Check(AutotapperBought, mul: autoTapper));
        Assert.False(Check(AutotapperLevel, 1, mul: autoTapper));
        Assert.True(Check(Currency, amount: 10));
        Assert.False(Check(UpToCurrency, amount: 9));
        Assert.False(Check(Gems, amount: 501));
        // TutorialState passes while the state is at the rule's Tap step and fails once the
        // tutorial is Completed.
        Assert.True(Check(LogRule.RuleType.TutorialState));
        Assert.True(Check(UpToMultiplierLevel, 1));
        state.tutorialState = TutorialState.Completed;
        Assert.False(Check(LogRule.RuleType.TutorialState));
    }
}
