/*
 * Drives the game's scene through the shared test base: Play starts it, Run feeds script commands
 * such as pause, resume, press, wait and swipe, and Shown, Interactable and TextAt read the UI
 * back. Each test checks one component's branches against the live State, covering the offline
 * earnings on return, the booster cards, tutorial elements, the drawer and swipes. Element and
 * Panel build tutorial elements and drawers outside the scene, so a test can control their inputs
 * directly.
 */
using Cybevex.Clicker;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// Branches of the scene's scripts: the welcome back, the booster cards, tutorial elements, the
// drawer and swipes.
public class SceneTests : GameTest
{
    [Fact]
    public void OnGameOpen_EarnsAShortAbsenceOffersALongerOneAndCapsAtMaxCollect()
    {
        Play();
        Gen("poxasaur").level = 10;
        Run("pause");
        // Moving the close time back two seconds stands in for a short absence without waiting,
        // and the income from it is credited straight away with no welcome-back panel.
        State.gameClosedTime -= 2;
        double before = State.currency;
        Run("resume");
        Assert.False(Shown("Canvas/WelcomeBack"));
        Assert.InRange(State.currency - before, 10, 31);

        Run("pause");
        // A sixty-second absence is long enough to hold the earnings in toCollect and show the
        // panel instead.
        State.gameClosedTime -= 60;
        Run("resume");
        Assert.True(Shown("Canvas/WelcomeBack"));
        before = State.currency;
        double offered = State.toCollect;
        Run("press Canvas/WelcomeBack/Collect");
        // The slack above the offered amount leaves room for income that builds up while the press
        // runs.
        Assert.InRange(State.currency - before, offered, offered + 10);
        Assert.Equal(0, State.toCollect);
        Assert.False(Shown("Canvas/WelcomeBack"));

        Run("pause");
        // Just after pausing, toCollect already reads 36000, and a further 7200 seconds away must
        // leave it there, so 36000 is the ceiling the panel shows in abbreviated form.
        Assert.Equal(36000, State.toCollect, 0);
        State.gameClosedTime -= 7200;
        Run("resume");
        Assert.Equal(36000, State.toCollect, 0);
        Assert.Equal(Utils.AbbreviateNumber(36000), TextAt("Canvas/WelcomeBack/Amount"));
    }

    [Fact]
    public void BoosterCards_ShowTheActionOfTheirTypeAndPaymentAndHideItWhileActive()
    {
        Play();
        Gen("poxasaur").level = 1;
        Run("press Canvas/Tabs/BoostersTab");
        Assert.True(Shown(Boosters + "/Boost/Label/Activate"));
        Assert.True(Shown(Boosters + "[1]/Boost/Label/Buy"));
        Assert.True(Shown(Boosters + "[2]/Boost/Label/Activate"));
        Assert.False(Shown(Boosters + "[3]"));
        // With 19 gems the Buy card stays disabled, and the short wait gives the cards a chance to
        // refresh before the check.
        State.gems = 19;
        Run("wait 0.1");
        Assert.False(Interactable(Boosters + "[1]/Boost"));
        // The cheat button brings up a fourth card whose action is Watch.
        Run("press Canvas/Cheat", "wait 0.1");
        Assert.True(Shown(Boosters + "[3]/Boost/Label/Watch"));
        Assert.True(Interactable(Boosters + "[3]/Boost"));
        // Activating the first card swaps its Activate label for the active timer, and no cooldown
        // timer shows yet.
        Run($"press {Boosters}/Boost");
        Assert.False(Shown(Boosters + "/Boost/Label/Activate"));
        Assert.True(Shown(Boosters + "/ActiveTimer"));
        Assert.False(Shown(Boosters + "/CooldownTimer"));
    }

    [Fact]
    public void BoosterCard_LockedShowsItsMessageAndCannotBePressed()
    {
        Play();
        Run("press Canvas/Tabs/BoostersTab");
        // No poxasaur has been levelled here, so the first card shows its lock and unlock message.
        Assert.Equal("Recruit a Poxasaur", TextAt(Boosters + "/Locked"));
        Assert.True(Shown(Boosters + "/Lock"));
        Assert.False(Interactable(Boosters + "/Boost"));
    }

    /// <summary>
    /// Builds an element that unlocks at 10 currency and plays the tutorial sound. Awake is called
    /// by hand before the element is returned.
    /// </summary>
    TutorialElement Element()
    {
        var element = new GameObject("Step").AddComponent<TutorialElement>();
        element.gameObject.AddComponent<SFXTrigger>().sfx = AudioConfig.SFX.Tutorial;
        element.unlockRules = new[] { new LogRule { type = LogRule.RuleType.Currency, currency = 10 } };
        element.Awake();
        return element;
    }

    [Fact]
    public void TutorialElement_BeforeOnTrueAfterOnFalseThenGone()
    {
        Play();
        int before = 0, after = 0;
        TutorialElement element = Element();
        element.before.AddListener(() => before++);
        element.after.AddListener(() => after++);
        // At 0 currency nothing fires. Two dispatches at 10 raise before only once. Dropping back
        // to 0 raises after, and one frame later the element is destroyed, which Unity's bool
        // conversion reports as false.
        element.DispatchEvents();
        Assert.Equal((0, 0), (before, after));
        State.currency = 10;
        element.DispatchEvents();
        element.DispatchEvents();
        Assert.Equal((1, 0), (before, after));
        Assert.Contains("Tutorial.wav", Output);
        State.currency = 0;
        element.DispatchEvents();
        Assert.Equal((1, 1), (before, after));
        Host.Frame(Shell.FrameTime);
        Assert.False(element);
    }

    [Fact]
    public void TutorialElement_ChangesWhileTheDrawerIsOpenAreHeldBackAndLost()
    {
        Play();
        int before = 0;
        TutorialElement element = Element();
        element.before.AddListener(() => before++);
        element.drawer = Find("Canvas/Drawer").GetComponent<UIDrawer>();
        // Pressing the tab opens the drawer. The unlock seen while it is open never fires, not
        // even on the dispatch after the drawer closes.
        Run("press Canvas/Tabs/LevelsTab");
        State.currency = 10;
        element.DispatchEvents();
        Run("press Canvas/Drawer/Close");
        element.DispatchEvents();
        Assert.Equal(0, before);
    }

    /// <summary>
    /// The panel starts with a bottom offset of 100, a top offset of -20 and a height of 300. One
    /// frame lets the drawer apply its hidden state.
    /// </summary>
    RectTransform Panel(UIDrawer.Mode mode)
    {
        var go = new GameObject("Panel", typeof(RectTransform));
        var rect = (RectTransform)go.transform;
        rect.offsetMin = new Vector2(0, 100);
        rect.offsetMax = new Vector2(0, -20);
        rect.rect = new Rect(0, 0, 100, 300);
        go.AddComponent<UIDrawer>().mode = mode;
        Host.Frame(Shell.FrameTime);
        return rect;
    }

    [Fact]
    public void UIDrawer_YMinusSlidesBelowHeightMinusShrinksAndShowRestores()
    {
        Play();
        RectTransform slide = Panel(UIDrawer.Mode.YMinus), shrink = Panel(UIDrawer.Mode.HeightMinus);
        Assert.Equal((-320f, -400f), (slide.offsetMax.y, slide.offsetMin.y));
        // HeightMinus raises the bottom by the 300 height from 100 to 400 and keeps the top at
        // -20, while YMinus drops the top by 300 to -320.
        Assert.Equal((-20f, 400f), (shrink.offsetMax.y, shrink.offsetMin.y));
        slide.GetComponent<UIDrawer>().Show();
        shrink.GetComponent<UIDrawer>().Toggle();
        Host.Frame(Shell.FrameTime);
        Assert.Equal((-20f, 100f), (slide.offsetMax.y, slide.offsetMin.y));
        Assert.Equal((-20f, 100f), (shrink.offsetMax.y, shrink.offsetMin.y));
        Assert.True(shrink.GetComponent<UIDrawer>().active);
    }

    [Fact]
    public void SwipeTracker_LongVerticalSwipesOnlyAndTheirDirections()
    {
        Play();
        var drawer = Find("Canvas/Drawer").GetComponent<UIDrawer>();
        var tab = Find("Canvas/Tabs/LevelsTab").GetComponent<SwipeTracker>();
        // Only the drag's end position is passed to OnEndDrag.
        void Drag(float x, float y) => tab.OnEndDrag(new PointerEventData { position = new Vector2(x, y) });
        // A short vertical drag and a mostly sideways one leave the drawer shut, while a 400-unit
        // downward drag opens it on Levels.
        Drag(0, 200);
        Drag(900, 400);
        Assert.False(drawer.active);
        Drag(0, -400);
        Assert.True(Shown("Canvas/Drawer/Levels"));
        Run("swipe Canvas/Tabs/GeneratorsTab down");
        Assert.False(drawer.active);
        Run("swipe Canvas/Drawer up");
        Assert.True(Shown("Canvas/Drawer/Levels"));
    }
}
