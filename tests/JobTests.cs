/*
 * Plays the game end to end through the GameTest helpers. Each test starts the scenes with Play,
 * or loads Loader directly, then drives them with Run commands such as tap, press, toggle, swipe,
 * wait and pause. It then checks three things: the model in State, scene objects found by path,
 * and console lines written by the engine stubs and the game. Many tests set generator levels
 * straight on the model first, to reach a point in the game without playing up to it. Pressing
 * Canvas/Cheat gives 100000 calories and 100500 gems, and several expected amounts are derived
 * from those two numbers.
 */
using System.Linq;
using Cybevex.Clicker;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test for each job of the game, played through the example's scenes as a player would.
public class JobTests : GameTest
{
    /// <summary>
    /// Loads Loader alone instead of calling Play and steps frames by hand. After two frames FB
    /// must be initialised and the loading slider part-way. By ten frames the slider must be gone
    /// (tested false), with Main running and its game state created.
    /// </summary>
    [Fact]
    public void Launch_LoaderInitializesFacebookAndActivatesMainBehindTheSlider()
    {
        Host.LoadScene("Loader");
        var slider = (Slider)Object.FindObjectOfType(typeof(Slider));
        Host.Frame(Shell.FrameTime);
        Host.Frame(Shell.FrameTime);
        Assert.True(FB.IsInitialized);
        Assert.InRange(slider.value, 0.1f, 0.9f);
        for (int i = 0; i < 8; i++) Host.Frame(Shell.FrameTime);
        Assert.False(slider);
        Assert.NotNull(Object.FindObjectOfType(typeof(Main)));
        Assert.NotNull(State);
    }

    [Fact]
    public void Tap_EarnsClickIncomeFiresParticlesAnimatesCameraAndPlaysSound()
    {
        // One tap must earn one calorie and set off every tap effect at once: the animation on the
        // camera's parent, one sub-emitter burst on the tap particles and on each environment
        // particle system, and the tap sound, reported by clip name.
        Play();
        Run("tap");
        Assert.Equal(1, State.currency);
        Assert.True(Camera.main.transform.parent.GetComponent<Animation>().isPlaying);
        Assert.Equal(1, Find("Canvas/TapParticles").GetComponent<ParticleSystem>().subEmittersTriggered);
        Assert.All(Main.environmentManager.particleSystems, p => Assert.Equal(1, p.subEmittersTriggered));
        Assert.Contains("AudioSource.Play: Tap.wav", Output);
    }

    [Fact]
    public void IdleIncome_GeneratorsEarnAtTheirRateAndFillTheirProgressBars()
    {
        Play();
        Gen("tapper").level = 2;
        Gen("poxasaur").level = 1;
        // Tapper at level 2 is what makes poxasaur visible, as the Unlocks test shows. A level-1
        // poxasaur earns 1 a second, so 2.5 seconds give 2 calories and leave its bar, on the
        // second item, about half full.
        Run("press Canvas/Tabs/GeneratorsTab", "wait 2.5");
        Assert.Equal(2, State.currency);
        Assert.InRange(Find(Generators + "[1]/Progress").GetComponent<Slider>().value, 0.4f, 0.7f);
    }

    [Fact]
    public void Recruit_BuysTheBulkAmountWithItsBonusAndShowsAParticleALevel()
    {
        Play();
        Gen("tapper").level = 2;
        // With cheat money and the x25 toggle on, one press on the poxasaur item buys 25 levels at
        // once and reports LevelStart and LevelUp to analytics.
        Run("press Canvas/Cheat", "press Canvas/Tabs/GeneratorsTab", "toggle Canvas/Drawer/Generators/x25", $"press {Generators}[1]/Upgrade");
        Assert.Equal(25, Gen("poxasaur").level);
        Assert.Contains("Analytics: LevelStart poxasaur", Output);
        Assert.Contains("Analytics: LevelUp poxasaur 25", Output);
        // The poxasaur environment particle system is sized to the generator's level: 25 levels,
        // 25 particles.
        Assert.Equal(25, Main.environmentManager.particleSystems.First(p => p.name == "poxasaur").main.maxParticles);
        // Max then buys as many levels as the money allows, so what is left must be below the
        // price of one more level.
        Run("toggle Canvas/Drawer/Generators/Max", $"press {Generators}[1]/Upgrade");
        Assert.InRange(State.currency, 0, Gen("poxasaur").UpgradeCost(1));
    }

    [Fact]
    public void Infect_BuysALevelAppliesItsBenefitsLoadsItsEnvironmentAndCanReturn()
    {
        Play();
        Gen("poxasaur").level = 1;
        // Buying mouth, the second level item, must raise tapper's click income to 2, switch on
        // exponential fog for its environment and move the Infection slider to 2/3.
        Run("press Canvas/Cheat", "press Canvas/Tabs/LevelsTab", $"press {Levels}[1]/Infect");
        Assert.True(State.levels[Spec<LevelSpec>("mouth")].purchased);
        Assert.Equal(2, Gen("tapper").clickIncome);
        Assert.Equal(FogMode.Exponential, RenderSettings.fogMode);
        Assert.Equal(2 / 3f, Find("Canvas/Infection").GetComponent<Slider>().value, 3);
        Assert.Contains("Analytics: LevelStart mouth", Output);
        // The unindexed item is the first level, skin; pressing it goes back to that environment,
        // which has no fog.
        Run($"press {Levels}/Infect");
        Assert.Same(Spec<LevelSpec>("skin"), State.currentLevelSpec);
        Assert.False(RenderSettings.fog);
    }

    [Fact]
    public void Mutations_NormalCostCaloriesSpecialCostGemsLegendaryNeverAutoTapperTaps()
    {
        Play();
        State.levels[Spec<LevelSpec>("mouth")].purchased = true;
        Gen("poxasaur").level = 1;
        const string mutations = "Canvas/Drawer/Mutations/";
        Run("press Canvas/Cheat", "press Canvas/Tabs/MutationsTab", $"press {mutations}Normal/MultiplierItem(Clone)/Mutate");
        // The 100000 cheat calories less the 50 that the first normal mutation costs.
        Assert.Equal(100000 - 50, State.currency, 0);
        Run($"press {mutations}Special/MultiplierItem(Clone)/Mutate");
        // The first special mutation is paid from the 100500 cheat gems instead, at 100.
        Assert.Equal(100500 - 100, State.gems);
        // The legendary mutation stays unbuyable even with both currencies full.
        Assert.False(Interactable($"{mutations}Legendary/MultiplierItem(Clone)/Mutate"));
        // The second normal item is happy-tapper, as the analytics line checked below shows, and
        // it brings auto-tapper in at level 1.
        Run($"press {mutations}Normal/MultiplierItem(Clone)[1]/Mutate");
        Assert.Equal(1, Gen("auto-tapper").level);
        // Auto-tapper taps on its own: 2.1 seconds of waiting must add two bursts on the first
        // environment particle system, as a player's tap would.
        ParticleSystem particles = Main.environmentManager.particleSystems[0];
        int triggered = particles.subEmittersTriggered;
        Run("wait 2.1");
        Assert.Equal(triggered + 2, particles.subEmittersTriggered);
        Assert.Contains("multiplier_bought id=happy-tapper", Output);
    }

    [Fact]
    public void Boosters_MultiplyThenCoolDownWarpForGemsRechargeAfterVideoGiftWhileReady()
    {
        Play();
        Gen("poxasaur").level = 10;
        Run("press Canvas/Cheat", "press Canvas/Tabs/BoostersTab");
        // Two seconds of plain income from a level-10 poxasaur give the baseline to compare
        // against.
        double before = State.currency;
        Run("wait 2");
        double plain = State.currency - before;
        // Turbo-drive shows a 30-second timer, and the next two seconds must earn more than double
        // the baseline.
        Run($"press {Boosters}/Boost");
        Assert.Equal("0:30", TextAt(Boosters + "/ActiveTimer"));
        before = State.currency;
        Run("wait 2");
        Assert.True(State.currency - before > 2 * plain);
        // Thirty more seconds run it out, so it is cooling down.
        Run("wait 30");
        Assert.True(Boost("turbo-drive").cooldown);
        before = State.currency;
        // Time warp, the second item, spends 20 gems and pays about an hour of income at once: 10
        // a second for 3600 seconds is 36000.
        Run($"press {Boosters}[1]/Boost");
        Assert.Equal(100500 - 20, State.gems);
        Assert.InRange(State.currency - before, 36000, 37000);
        // Recharge, the fourth item, puts turbo-drive back to not active and starts its own
        // cooldown. The gift box must be showing then, and a press on it hides it.
        Run($"press {Boosters}[3]/Boost", "wait 0.1");
        Assert.True(Boost("turbo-drive").notactive);
        Assert.True(Boost("recharge").cooldown);
        Assert.True(Shown("Canvas/GiftBox"));
        Run("press Canvas/GiftBox");
        Assert.False(Shown("Canvas/GiftBox"));
    }

    [Fact]
    public void Unlocks_ItemsAppearByTheirRulesAndTabsShowNewIcons()
    {
        Play();
        // No tab shows its New icon at start.
        Assert.False(Shown("Canvas/Tabs/GeneratorsTab/New"));
        Assert.False(Shown("Canvas/Tabs/LevelsTab/New"));
        Gen("tapper").level = 2;
        // One frame after tapper reaches level 2, poxasaur becomes visible and the Generators tab
        // flags it as new.
        Run("wait 0.1");
        Assert.True(State.IsVisible(Spec<GeneratorSpec>("poxasaur")));
        Assert.True(Shown("Canvas/Tabs/GeneratorsTab/New"));
        Gen("poxasaur").level = 1;
        // A poxasaur plus the cheat money then bring new items to the Levels and Boosters tabs.
        Run("press Canvas/Cheat");
        Assert.True(Shown("Canvas/Tabs/LevelsTab/New"));
        Assert.True(Shown("Canvas/Tabs/BoostersTab/New"));
    }

    [Fact]
    public void Journal_EntriesUnlockByTheirRulesAndOpenToShowTheirText()
    {
        const string logs = "Canvas/Drawer/Journal/List/LogItem(Clone)";
        Play();
        Run("press Canvas/Tabs/JournalTab");
        // Only the first log entry is listed at start. A poxasaur unlocks the second one after a
        // frame, and opening it shows its text.
        Assert.True(Shown(logs));
        Assert.False(Shown(logs + "[1]"));
        Gen("poxasaur").level = 1;
        Run("wait 0.1", $"press {logs}[1]/Open");
        Assert.True(Shown(logs + "[1]/Text"));
        Assert.Equal("A Poxasaur joined us. It eats while we rest.", TextAt(logs + "[1]/Text"));
    }

    [Fact]
    public void Tutorial_StepsFollowTheStateAndAreSentToAnalytics()
    {
        Play();
        Assert.True(Shown("Canvas/Tutorial/HintTap"));
        // Sixteen taps move the tutorial to its Upgrade step. The tap hint must then be destroyed,
        // not just hidden, so Find gives null. The upgrade hint must show, step 1 must reach
        // analytics and the tutorial sound must play.
        Run(Enumerable.Repeat("tap", 16).ToArray());
        Assert.Equal(TutorialState.Upgrade, State.tutorialState);
        Assert.Null(Find("Canvas/Tutorial/HintTap"));
        Assert.True(Shown("Canvas/Tutorial/HintUpgrade"));
        Assert.Contains("Analytics: TutorialStep 1 tutorial", Output);
        Assert.Contains("Tutorial.wav", Output);
    }

    [Fact]
    public void SaveAndResume_PausingSavesAndTheNextStartResumes()
    {
        Play();
        Run("press Canvas/Cheat");
        Gen("poxasaur").level = 3;
        // Pausing writes the save. Scenes.Register and a second Play then start afresh, and
        // because PlayerPrefs.path is set only in the constructor, the new start reads the same
        // file.
        Run("pause");
        Scenes.Register();
        Play();
        Assert.Equal(3, Gen("poxasaur").level);
        // The cheat's 100000, allowing up to 100 more earned along the way.
        Assert.InRange(State.currency, 100000, 100100);
        Assert.Equal(TutorialState.Upgrade, State.tutorialState);
        Assert.Same(Spec<LevelSpec>("skin"), State.currentLevelSpec);
    }

    [Fact]
    public void OfflineEarnings_CloseSchedulesANotificationReopenOffersTwiceAfterAnAd()
    {
        Play();
        Gen("poxasaur").level = 10;
        Run("pause");
        // Pausing with a level-10 poxasaur schedules a notification an hour ahead.
        Assert.Contains("Notification in 3600s", Output);
        // Moving the close time 60 seconds back stands for a minute away; at 10 calories a second
        // the offer comes to about 600.
        State.gameClosedTime -= 60;
        Run("resume");
        Assert.True(Shown("Canvas/WelcomeBack"));
        double offered = State.toCollect, before = State.currency;
        Assert.InRange(offered, 590, 610);
        // Collect x2 must pay double the offer, with at most 10 more for income earned meanwhile,
        // and close the window.
        Run("press Canvas/WelcomeBack/CollectX2", "wait 0.1");
        Assert.InRange(State.currency - before, 2 * offered, 2 * offered + 10);
        Assert.False(Shown("Canvas/WelcomeBack"));
    }

    [Fact]
    public void SoundSettings_TogglesMuteTheMixerAndAreKeptBetweenRuns()
    {
        Play();
        Run("press Canvas/SettingsButton", "toggle Canvas/Settings/SFX", "tap");
        // Turning SFX off sets the mixer's SFX group to -1000 dB, which the AudioSource stub
        // prints when the tap sound plays.
        Assert.Contains("Tap.wav at volume 1 through SFX at -1000 dB", Output);
        // After a restart on the same PlayerPrefs file, the SFX toggle must still be off and Music
        // still on.
        Scenes.Register();
        Play();
        Run("press Canvas/SettingsButton");
        Assert.False(Find("Canvas/Settings/SFX").GetComponent<Toggle>().isOn);
        Assert.True(Find("Canvas/Settings/Music").GetComponent<Toggle>().isOn);
    }

    [Fact]
    public void Navigation_TabsOpenTheDrawerSwipesHideAndShowTextsTakeTheirColour()
    {
        Play();
        var drawer = Find("Canvas/Drawer").GetComponent<UIDrawer>();
        // A second tab press keeps the drawer open and swaps its panel. The chosen tab's label has
        // a green channel of 1 and the others 0.5.
        Run("press Canvas/Tabs/GeneratorsTab", "press Canvas/Tabs/LevelsTab");
        Assert.True(drawer.active);
        Assert.False(Shown("Canvas/Drawer/Generators"));
        Assert.True(Shown("Canvas/Drawer/Levels"));
        Assert.Equal(1f, Find("Canvas/Tabs/LevelsTab/Label").GetComponent<Text>().color.g);
        Assert.Equal(0.5f, Find("Canvas/Tabs/GeneratorsTab/Label").GetComponent<Text>().color.g);
        // Swiping the drawer down closes it and hides the panel. Swiping up on the tap area
        // reopens it on the panel last chosen.
        Run("swipe Canvas/Drawer down");
        Assert.False(drawer.active);
        Assert.False(Shown("Canvas/Drawer/Levels"));
        Run("swipe Canvas/TapArea up");
        Assert.True(Shown("Canvas/Drawer/Levels"));
    }

    [Fact]
    public void RewardedAds_AreOfferedStartedAndCompleted()
    {
        Play();
        // Opening the Boosters tab with cheat money must offer an ad.
        Run("press Canvas/Cheat", "press Canvas/Tabs/BoostersTab");
        Assert.Contains("Analytics: AdOffer True", Output);
        // The ad button is invoked directly; the ad shows for a single frame, and by then it must
        // have started and completed.
        Find("Canvas/WatchAd").GetComponent<Button>().onClick.Invoke();
        Assert.True(Main.adManager.IsShowing());
        Host.Frame(Shell.FrameTime);
        Assert.False(Main.adManager.IsShowing());
        Assert.Contains("Analytics: AdStart True", Output);
        Assert.Contains("Analytics: AdComplete True", Output);
    }

    [Fact]
    public void Support_OpensTheSupportPage()
    {
        Play();
        // The support page goes through Application.OpenURL, which the stub prints.
        Run("press Canvas/Support");
        Assert.Contains("Application.OpenURL: https://studio.example/support/", Output);
    }

    [Fact]
    public void Cheats_AddEmptyAndOpenAll()
    {
        Play();
        // Cheat sets 100000 calories and 100500 gems, and UnCheat empties the calories. OpenAll
        // buys every level and takes plague to level 100 but leaves auto-tapper at 0.
        Run("press Canvas/Cheat");
        Assert.Equal(100000, State.currency);
        Assert.Equal(100500, State.gems);
        Run("press Canvas/UnCheat");
        Assert.Equal(0, State.currency);
        Run("press Canvas/OpenAll");
        Assert.All(State.levels.Values, l => Assert.True(l.purchased));
        Assert.Equal(100, Gen("plague").level);
        Assert.Equal(0, Gen("auto-tapper").level);
    }
}
