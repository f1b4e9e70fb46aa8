/*
 * Checks the game model with no scene. Each test works on a GameState built over the shipped data,
 * sets levels, money and gems directly, and moves time forward by calling Simulate itself.
 * Generators, boosters and multipliers are reached by id through the shipped specs, so expected
 * numbers follow shipped values such as poxasaur's base cost of 15 and its factor of 1.07 a level.
 */
using System;
using System.Linq;
using Cybevex.Clicker;
using Xunit;

// Boosters, generators, mutations and the saved game, over a GameState with the shipped data.
public class ModelTests : GameTest
{
    /// <summary>
    /// The state every test here works on, also put in Main.gameState so that State and any code
    /// reading Main.gameState see this object.
    /// </summary>
    readonly GameState state;

    public ModelTests()
    {
        state = NewState();
        Main.gameState = state;
    }

    Generator G(string id) => state.generators[Spec<GeneratorSpec>(id)];
    Booster B(string id) => state.boosters[Spec<BoosterSpec>(id)];
    Multiplier M(string id) => state.multipliers[Spec<MultiplierSpec>(id)];

    /// <summary>
    /// Advances time in 0.05-second steps as frames would. The 1e-6 allowance stops floating-point
    /// drift in t from adding a 21st step when seconds is 1, so Frames(1) runs exactly 20.
    /// </summary>
    void Frames(double seconds) { for (double t = 0; t < seconds - 1e-6; t += 0.05) state.Simulate(0.05f); }

    [Fact]
    public void TimeBooster_ActiveThenCooldownThenNotActive()
    {
        Booster turbo = B("turbo-drive");
        // Turbo-drive stays active for 30 seconds and then cools down for 60. After 29 plus 2
        // seconds, the one second past its end has already come off the cooldown, leaving 59. A
        // further 60 ends it, and one 100-second step, longer than both phases together, also ends
        // not active.
        turbo.Activate();
        Assert.True(turbo.active);
        Assert.Equal(30, turbo.activeCounter);
        state.Simulate(29);
        Assert.True(turbo.active);
        state.Simulate(2);
        Assert.True(turbo.cooldown);
        Assert.Equal(59, turbo.cooldownCounter, 3);
        Assert.False(turbo.CanActivate());
        state.Simulate(60);
        Assert.True(turbo.notactive);
        turbo.Activate();
        state.Simulate(100);
        Assert.True(turbo.notactive);
    }

    [Fact]
    public void TimeBooster_MultipliesIncomeAndAddsItsExtraTaps()
    {
        G("poxasaur").level = 10;
        Frames(1);
        Assert.Equal(10, state.currency, 3);
        state.currency = 0;
        B("turbo-drive").Activate();
        Frames(1);
        // A level-10 poxasaur earns 10 a second, and with turbo-drive the expected 70 is twice the
        // sum of that 10 and 25 from the booster's extra taps.
        Assert.Equal(2 * (10 + 25), state.currency, 3);
    }

    [Fact]
    public void TimeWarp_GemsJumpAheadOnlyWithGemsNormalGivesClicks()
    {
        G("poxasaur").level = 10;
        Booster warp = B("time-warp");
        // With 19 gems, one short of the price, the warp does nothing. With 20 it spends them all
        // and adds an hour of income at once: 10 a second for 3600 seconds. Calathon instead pays
        // 100 calories at once and starts a 120-second cooldown.
        state.gems = 19;
        warp.Activate();
        Assert.True(warp.notactive);
        Assert.Equal(0, state.currency);
        state.gems = 20;
        warp.Activate();
        Assert.Equal(0, state.gems);
        Assert.Equal(36000, state.currency, 0);
        state.currency = 0;
        B("calathon").Activate();
        Assert.Equal(100, state.currency);
        Assert.Equal(120, B("calathon").cooldownCounter);
    }

    [Fact]
    public void Recharge_ResetsEveryBoosterAndCoolsDownItself()
    {
        // Once turbo-drive is cooling down, recharge can be used. It puts turbo-drive back to not
        // active with its full 30 seconds and then cools down itself.
        B("turbo-drive").Activate();
        state.Simulate(31);
        Assert.True(B("turbo-drive").cooldown);
        Assert.True(B("recharge").CanActivate());
        B("recharge").Activate();
        Assert.True(B("turbo-drive").notactive);
        Assert.Equal(30, B("turbo-drive").activeCounter);
        Assert.True(B("recharge").cooldown);
        Assert.False(B("recharge").CanActivate());
    }

    [Fact]
    public void Generator_CostsMaxBuyAndFailedUpgrade()
    {
        Generator pox = G("poxasaur");
        // Three levels from zero cost a geometric series with ratio 1.07: 15, then 15·1.07, then
        // 15·1.07². MaxBuy gets one hundredth more than ten levels cost. With 14 calories, below
        // the first level's 15, level and money stay unchanged.
        Assert.Equal(15 + 15 * 1.07 + 15 * 1.07 * 1.07, pox.UpgradeCost(3), 6);
        Assert.Equal(15 * Math.Pow(1.07, 5), pox.UpgradeCost(5, 1), 6);
        state.currency = pox.UpgradeCost(10) + 0.01;
        Assert.Equal(10, pox.MaxBuy());
        state.currency = 14;
        Assert.False(pox.Upgrade());
        Assert.Equal(0, pox.level);
        Assert.Equal(14, state.currency);
    }

    [Fact]
    public void Generator_RateAndIncomeBonusEveryTwentyFiveLevels()
    {
        Generator pox = G("poxasaur");
        int bonuses = 0;
        pox.onLevelBonusChanged = () => bonuses++;
        // Reaching level 25 fires onLevelBonusChanged once and halves the rate from 1 to 0.5.
        // Income doubles at each multiple of 25: 25·2 at level 25 and 50·4 at level 50. Level 26
        // fires nothing, and fast-poxasaur halves the rate again to 0.25.
        pox.level = 24;
        Assert.Equal(1, pox.GetRate());
        state.currency = 1e9;
        pox.Upgrade();
        Assert.Equal(1, bonuses);
        Assert.Equal(0.5, pox.GetRate());
        Assert.Equal(25 * 2, pox.GetIncome(25));
        Assert.Equal(50 * 4, pox.GetIncome(50));
        pox.Upgrade();
        Assert.Equal(1, bonuses);
        M("fast-poxasaur").level = 1;
        Assert.Equal(0.25, pox.GetRate());
    }

    [Fact]
    public void Multiplier_NormalPaysCaloriesSpecialPaysGemsLegendaryNever()
    {
        // Tap-multiplier takes exactly the 50 calories and doubles tapper's click income.
        // Mutagem-boost needs 100 gems, so 99 are not enough and 100 leave none. The legendary one
        // is refused even with 1e9 of both.
        state.currency = 50;
        state.gems = 99;
        Assert.True(M("tap-multiplier").Upgrade());
        Assert.Equal(0, state.currency);
        Assert.Equal(2, G("tapper").GetClickIncome(1));
        Assert.False(M("mutagem-boost").CanUpgrade());
        state.gems = 100;
        Assert.True(M("mutagem-boost").Upgrade());
        Assert.Equal(0, state.gems);
        state.currency = state.gems = 1e9;
        Assert.False(M("legendary-plague").Upgrade());
    }

    [Fact]
    public void Multiplier_AutoTapperStartsAtLevelOneAndBenefitsFromLevelTwo()
    {
        // The first happy-tapper purchase brings auto-tapper in at level 1 with its multipliers
        // still 1. After Upgrade(2) it multiplies auto-tapper's income by 4 and its rate by 3, but
        // leaves tapper alone. Buying fast-poxasaur sets poxasaur to level 5 and cuts its base
        // cost to 90%.
        Multiplier happy = M("happy-tapper");
        var autoTapper = Spec<GeneratorSpec>("auto-tapper");
        state.currency = 1e6;
        happy.Upgrade();
        Assert.Equal(1, G("auto-tapper").level);
        Assert.Equal(1, happy.GetIncomeMultiplier(autoTapper));
        Assert.Equal(1, G("auto-tapper").GetIncome(1));
        happy.Upgrade(2);
        Assert.Equal(2 * 2, happy.GetIncomeMultiplier(autoTapper));
        Assert.Equal(1.5 * 2, happy.GetRateMultiplier(autoTapper));
        Assert.Equal(1, happy.GetIncomeMultiplier(Spec<GeneratorSpec>("tapper")));
        M("fast-poxasaur").Upgrade();
        Assert.Equal(5, G("poxasaur").level);
        Assert.Equal(15 * 0.9, G("poxasaur").baseCost, 6);
    }

    [Fact]
    public void GameState_SavedAndLoadedKeepsEverythingAndJoinsTheSpecs()
    {
        // Sets one field of each part of the state, then does a JSON round trip. The loaded state
        // must keep the values and point back at the same spec objects and at itself. It must also
        // rebuild its per-generator multiplier and booster lists, while FromJson(null) throws.
        G("poxasaur").level = 7;
        state.levels[Spec<LevelSpec>("mouth")].purchased = true;
        M("tap-multiplier").level = 2;
        B("turbo-drive").Activate();
        state.logEvents[Spec<Cybevex.Clicker.LogEventSpec>("tap-away")].unlocked = true;
        state.currency = 12.5;
        state.gems = 3;
        state.tutorialState = TutorialState.Mutate;
        state.currentLevelSpec = Spec<LevelSpec>("mouth");

        GameState loaded = GameState.FromJson(state.ToJson());

        Assert.Equal(7, loaded.generators[Spec<GeneratorSpec>("poxasaur")].level);
        Assert.Same(Spec<GeneratorSpec>("poxasaur"), loaded.generators[Spec<GeneratorSpec>("poxasaur")].spec);
        Assert.Same(loaded, loaded.generators[Spec<GeneratorSpec>("poxasaur")].gameState);
        Assert.True(loaded.levels[Spec<LevelSpec>("mouth")].purchased);
        Assert.Equal(2, loaded.multipliers[Spec<MultiplierSpec>("tap-multiplier")].level);
        Assert.True(loaded.boosters[Spec<BoosterSpec>("turbo-drive")].active);
        Assert.True(loaded.logEvents[Spec<Cybevex.Clicker.LogEventSpec>("tap-away")].unlocked);
        Assert.Equal((12.5, 3.0, TutorialState.Mutate), (loaded.currency, loaded.gems, loaded.tutorialState));
        Assert.Same(Spec<LevelSpec>("mouth"), loaded.currentLevelSpec);
        Assert.Equal(loaded.multipliers.Values.Where(m => m.spec.benefits.Any(b => b.generatorSpecs.Contains(Spec<GeneratorSpec>("tapper")))),
            loaded.GetGeneratorMultipliers(Spec<GeneratorSpec>("tapper")));
        Assert.Equal(loaded.boosters.Values.Where(b => b.spec.generatorsAffected.Contains(Spec<GeneratorSpec>("auto-tapper-booster"))),
            loaded.generatorBoosters[Spec<GeneratorSpec>("auto-tapper-booster")]);
        Assert.Throws<ArgumentNullException>(() => GameState.FromJson(null));
    }
}
