/*
 * Runs the clicker game's main loop from one scene object. Awake loads or creates the shared
 * static GameState. Start builds one UI item per configured generator, level, log event,
 * multiplier and booster, and stores them in dictionaries keyed by spec. Update advances the
 * simulation each frame, toggles item visibility and plays tap effects. Pausing, losing focus or
 * quitting go through OnGameClose, which saves, predicts offline earnings and schedules a
 * notification. Resuming goes through OnGameOpen, which simulates the time away and may show a
 * welcome-back popup whose reward Collect pays out.
 */
using Cybevex.Clicker;
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;

public class Main : MonoBehaviour
{
    public GameConfig config = null;
    /// <summary>
    /// Other scripts reach this through the class name. It is assigned in Awake, so readers in
    /// other Awake methods depend on this Awake running first.
    /// </summary>
    [NonSerialized]
    public static GameState gameState;
    [NonSerialized]
    public static EnvironmentManager environmentManager;
    public static AdManager adManager;

    public RectTransform generatorList;
    public RectTransform levelList;
    public RectTransform normalMultiplierList;
    public RectTransform specialMultiplierList;
    public RectTransform legendaryMultiplierList;
    public RectTransform boosterList;
    public RectTransform logEventList;
    public Image boosterAnim;
    public Image nonAnimBoosterIcon;
    public Color activeBooster;
    public Color inactiveBooster;
    /// <summary>
    /// Accumulates frame time so the booster icon is restyled at most every half second rather than
    /// every frame.
    /// </summary>
    float boosterCheckTimer = 0f;
    public double earnedWhileAway = 0;
    public Text earnedWhileAwayText;
    public GameObject welcomeBackPopup;

    public UITabManager tabManager;

    List<TutorialElement> tutorialObjects;

    /// <summary>
    /// True when no welcome-back reward is pending. Collect pays out only while this is false, so
    /// one reward cannot be collected twice.
    /// </summary>
    bool collected = true;
    /// <summary>
    /// Amount that Cheat adds to currency, total earnings and gems alike.
    /// </summary>
    public double extraCash = 100000;

    List<BoosterButton> boosterButtons;
    /// <summary>
    /// PlayerPrefs key under which Save writes and Load reads the JSON state.
    /// </summary>
    string saveKey = "gameState.json";

    public GameObject[] popups;

    public Image generatorNewIcon;
    public Image levelNewIcon;
    public Image multiplierNewIcon;
    public Image boosterNewIcon;
    public Image logEventNewIcon;

    /// <summary>
    /// These are filled in Start and looked up every frame by the Refresh methods, so every spec a
    /// Refresh loop visits must have an entry here or the lookup throws.
    /// </summary>
    private Dictionary<GeneratorSpec, UIGeneratorItem> generatorItems;
    private Dictionary<LevelSpec, UILevelItem> levelItems;
    private Dictionary<MultiplierSpec, UIMultiplierItem> multiplierItems;
    private Dictionary<BoosterSpec, UIBoosterItem> boosterItems;
    private Dictionary<LogEventSpec, UILogItem> logEventItems;

    /// <summary>
    /// Seconds since the last automatic tap effect. The booster timer below is a single timer
    /// shared by all active boosters.
    /// </summary>
    private float autotapperTimer = 0;
    private float boosterTapperTimer = 0;

    void Awake()
    {
        Debug.Log("Main::Awake");

        NotificationManager.Initialize ();

        // Set first so the config is in place before any GameState is parsed or created.
        GameState.config = config;
        gameState = Load();
        Debug.Log(gameState.tutorialState);

        environmentManager = new EnvironmentManager(gameState);
        adManager = new AdManager();
    }

    void Start()
    {
        Debug.Log("Main::Start");

        generatorItems = new Dictionary<GeneratorSpec, UIGeneratorItem>();
        foreach (GeneratorSpec gen in config.generators)
        {
            // The two auto-tapper generators get no list item. RefreshGenerators skips the same
            // two specs, and the checks must stay identical or its dictionary lookup fails.
            if (gen == config.autoTapperSpec || gen == config.autoTapperBoosterSpec)
                continue;

            GameObject obj = Instantiate(config.generatorUI, generatorList);
            UIGeneratorItem item = obj.GetComponent<UIGeneratorItem>();

			// Tutorial arrows are parented under specific items, so they move and hide with those
			// items.
			if (gen == config.regularTapperSpec) {
				Instantiate (config.tutorialArrow, item.transform);
			}
            if (gen == config.poxasaurSpecTut) {
                Instantiate(config.tutorialArrow2, item.transform);
            }

            item.Bind(gameState.generators[gen]);

            // Each lambda captures its own gen, because foreach gives a fresh variable per
            // iteration. A press while that generator is still at level 0 clears the generator
            // tab's new badge.
            item.upgradeButton.onClick.AddListener(() =>
            {
                if (gameState.generators[gen].level == 0)
                    generatorNewIcon.gameObject.SetActive(false);
            });

            // Specs with the listed ids never raise the new badge; every other spec calls
            // OnGeneratorUnlock. Levels, log events, multipliers and boosters below follow the
            // same pattern with their own excluded ids.
            if (gen.id != "tapper")
              gameState.generators[gen].onGeneratorUnlock += OnGeneratorUnlock;

            generatorItems[gen] = item;
        }

        levelItems = new Dictionary<LevelSpec, UILevelItem>();
        foreach (LevelSpec lvl in config.levels)
        {
            GameObject obj = Instantiate(config.levelUI, levelList);
            UILevelItem item = obj.GetComponent<UILevelItem>();

            if (lvl == config.mouthSpecTut) {
                Instantiate(config.tutorialArrowLevel, item.transform);
            }
            
            item.Bind(gameState.levels[lvl]);

            item.purchaseButton.onClick.AddListener(() =>
            {
                if (!gameState.levels[lvl].purchased)
                    levelNewIcon.gameObject.SetActive(false);
            });

            if (lvl.id != "skin")
                gameState.levels[lvl].onLevelUnlock += OnLevelUnlock;

            levelItems[lvl] = item;
        }

        logEventItems = new Dictionary<LogEventSpec, UILogItem>();
        foreach (LogEventSpec log in config.logEvents)
        {
            GameObject obj = Instantiate(config.logeventUI, logEventList);
            UILogItem item = obj.GetComponent<UILogItem>();

            item.Bind(gameState.logEvents[log]);

            item.button.onClick.AddListener(() =>
            {
                if (!gameState.logEvents[log].unlocked)
                    logEventNewIcon.gameObject.SetActive(false);
            });

            if (log.id != "tap-away")
                gameState.logEvents[log].onLogEventUnlock += OnLogEventUnlock;

            logEventItems[log] = item;
        }

        multiplierItems = new Dictionary<MultiplierSpec, UIMultiplierItem>();
        foreach (MultiplierSpec mul in config.multipliers)
        {
            RectTransform list;
            // Each multiplier goes into one of three lists by type. Any type other than Special or
            // Legendary lands in the normal list.
            switch (mul.type)
            {
                case MultiplierSpec.MultiplierType.Special: list = specialMultiplierList; break;
                case MultiplierSpec.MultiplierType.Legendary: list = legendaryMultiplierList; break;
                default: list = normalMultiplierList; break;
            }

            GameObject obj = Instantiate(config.multiplierUI, list);
            UIMultiplierItem item = obj.GetComponent<UIMultiplierItem>();

            if (mul == config.mulTutorial) {
                Instantiate(config.tutorialArrowMultiplier, item.transform);
            }

            item.Bind(gameState.multipliers[mul]);

            item.purchaseButton.onClick.AddListener(() =>
            {
                if (!gameState.multipliers[mul].unlocked)
                    multiplierNewIcon.gameObject.SetActive(false);
            });
            
            if (mul.id != "tap-multiplier" && mul.id != "happy-tapper" && mul.id != "taps-ahoy") 
                gameState.multipliers[mul].onMultiplierUnlock += OnMultiplierUnlock;
            
           multiplierItems[mul] = item;
        }

        boosterItems = new Dictionary<BoosterSpec, UIBoosterItem>();
        foreach (BoosterSpec boost in config.boosters)
        {
            // The gift box booster has no list item, matching the skip in RefreshBoosters.
            if (boost == config.giftBoxBooster)
                continue;

            GameObject obj = Instantiate(config.boosterUI, boosterList);
            UIBoosterItem item = obj.GetComponent<UIBoosterItem>();

            item.Bind(gameState.boosters[boost]);

            item.boosterButton.onClick.AddListener(() =>
            {
                if (!gameState.boosters[boost].unlocked)
                    boosterNewIcon.gameObject.SetActive(false);
            });
            
            if (boost.id != "turbo-drive" && boost.id != "calathon" && boost.id != "mega-tapathon" && boost.id != "time-warp") 
                gameState.boosters[boost].onBoosterUnlock += OnBoosterUnlock;
            
           boosterItems[boost] = item;
        }

        // A saved current level is restored. On a fresh state the configured start scene is loaded
        // instead and marked purchased so it counts as owned.
        if (gameState.currentLevelSpec != null)
        {
            environmentManager.LoadEnvironment(gameState.levels[gameState.currentLevelSpec], true);
        }
        else
        {
            environmentManager.LoadEnvironment(gameState.levels[config.startScene], false);
            gameState.levels[config.startScene].purchased = true;
        }

        // Tutorial
        tutorialObjects = new List<TutorialElement>();
        // Resources.FindObjectsOfTypeAll also returns inactive objects, so tutorial elements
        // hidden in the scene are found. At the Tap step, entry points are switched on; every
        // other element has Awake invoked by hand.
        TutorialElement[] objects = Resources.FindObjectsOfTypeAll<TutorialElement>();
        foreach (TutorialElement element in objects)
        {
            tutorialObjects.Add(element);
            if (gameState.tutorialState == TutorialState.Tap &&
                element.tutorialEntryPoint)
            {
                element.gameObject.SetActive(true);
            }
            else
            {
                element.Awake();
            }
        }

        boosterButtons = new List<BoosterButton>();
        // Found the same way, inactive ones included, so each can be refreshed every frame in
        // Update.
        BoosterButton[] boostButtons = Resources.FindObjectsOfTypeAll<BoosterButton>();

        foreach (BoosterButton element in boostButtons)
        {
            boosterButtons.Add(element);
        }

        var canvas = (Canvas)FindObjectOfType(typeof(Canvas));
        var eventSys = (UnityEngine.EventSystems.EventSystem)FindObjectOfType(typeof(UnityEngine.EventSystems.EventSystem));
        // Scales the drag threshold with the canvas; for example, a scale factor of 2 gives 20
        // pixels. This step needs both a Canvas and an EventSystem in the scene.
        eventSys.pixelDragThreshold = (int)(10 * canvas.scaleFactor);

        // gameIsOpen starts false, so this runs the offline simulation once at launch; a focus
        // event that arrives while already open is ignored.
        OnGameOpen();
    }
  
    void Update()
    {
        // The state advances first so the refreshes and effects below read this frame's values.
        gameState.Simulate(Time.deltaTime);
        RefreshGenerators();
        RefreshLevels();
        RefreshMultipliers();
        RefreshBoosters();
        RefreshLogEvents();
        TriggerAutoTapperAnimation();
        TriggerBoosterTapAnimation();


        foreach (var item in tutorialObjects) item.DispatchEvents();
        foreach (var b in boosterButtons) b.UpdateActive();

        boosterCheckTimer += Time.deltaTime;
        // Every 0.5 s the booster icon switches between its animated active look and the static
        // icon, depending on whether any booster is active.
        if(boosterCheckTimer >= 0.5f)
        {
            if(gameState.BoosterIsActive()) {
                boosterAnim.color = activeBooster;
                boosterAnim.gameObject.GetComponent<Animation>().Play();
                nonAnimBoosterIcon.gameObject.SetActive(false);
            } else {
                boosterAnim.color = inactiveBooster;
                boosterAnim.gameObject.GetComponent<Animation>().Stop();
                nonAnimBoosterIcon.gameObject.SetActive(true);
            }
            boosterCheckTimer = 0;
        }
    }

    /// <summary>
    /// Plays a visual tap level times per second once the auto-tapper multiplier has a level; for
    /// example, level 4 gives one every 0.25 s. Click(false) plays only the effects and earns
    /// nothing.
    /// </summary>
    private void TriggerAutoTapperAnimation() 
    {
        autotapperTimer += Time.deltaTime;
        int level = gameState.multipliers[config.autoTapperMultiplier].level;

        if (level > 0) 
        {
            float interval = 1f / level;
            if (autotapperTimer > interval) 
            {
                Click(false);
                autotapperTimer = 0;
            } 
        }
    }

    /// <summary>
    /// Each active booster with extraClicks of 1 or more plays taps at that rate; for example, 5
    /// gives one every 0.2 s. All boosters share one timer, so the first to pass the check resets
    /// it for the rest.
    /// </summary>
    private void TriggerBoosterTapAnimation() 
    {
        boosterTapperTimer += Time.deltaTime;
        foreach (Booster booster in gameState.boosters.Values)
        {
            if (booster.spec.extraClicks >= 1 && booster.active)
            {
                double interval = 1.0f / booster.spec.extraClicks;
                if (boosterTapperTimer > interval)
                {
                    Click(false);
                    boosterTapperTimer = 0;
                }
            }
        }
    }

    /// <summary>
    /// Pays the pending offline reward, doubled when timesTwo is set, so a toCollect of 500 earns
    /// 1000. It then zeroes toCollect and hides the popup. A second call returns at once.
    /// </summary>
    public void Collect(bool timesTwo = false)
    {
        if (collected)
            return;

        double earned = gameState.toCollect * (timesTwo ? 2 : 1);
        gameState.Earn(earned);

        Debug.LogFormat("Main::Collect earned: {0}", earned);
        Debug.LogFormat("Main::Collect currency: {0}", gameState.currency);

        collected = true;
        gameState.toCollect = 0;

        welcomeBackPopup.SetActive(false);
    }

    /// <summary>
    /// Shows each item when GameState reports it visible. The list layout is rebuilt only in a
    /// frame where some item changed, which avoids a layout pass every frame.
    /// </summary>
    void RefreshGenerators()
    {
        bool changed = false;
        foreach (GeneratorSpec gen in config.generators)
        {
            if (gen == config.autoTapperSpec || gen == config.autoTapperBoosterSpec)
                continue;

            UIGeneratorItem item = generatorItems[gen];
            bool prevState = item.gameObject.activeSelf;
            item.gameObject.SetActive(gameState.IsVisible(gen));
            changed = changed || prevState != item.gameObject.activeSelf;

            if(!item.gameObject.active)
                gameState.IsUnlocked(gen);
        }

        if (changed)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(generatorList);
        }
    }

    void RefreshLevels()
    {
        bool changed = false;
        foreach (LevelSpec lvl in config.levels)
        {
            UILevelItem item = levelItems[lvl];
            bool prevState = item.gameObject.activeSelf;
            item.gameObject.SetActive(gameState.IsVisible(lvl));
            changed = changed || prevState != item.gameObject.activeSelf;

            if(!item.gameObject.active)
                gameState.IsUnlocked(lvl);
        }

        if (changed)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(levelList);
        }
    }

    /// <summary>
    /// Log entries show only once unlocked, not merely when visible.
    /// </summary>
    void RefreshLogEvents()
    {
        bool changed = false;
        foreach (LogEventSpec log in config.logEvents)
        {
            UILogItem item = logEventItems[log];
            bool prevState = item.gameObject.activeSelf;
            item.gameObject.SetActive(gameState.IsUnlocked(log));
            changed = changed || prevState != item.gameObject.activeSelf;

            if(!item.gameObject.active)
                gameState.IsUnlocked(log);
        }
    }

    void RefreshMultipliers()
    {
        bool changed = false;
        foreach (MultiplierSpec mul in config.multipliers)
        {
            UIMultiplierItem item = multiplierItems[mul];
            bool prevState = item.gameObject.activeSelf;
            item.gameObject.SetActive(gameState.IsVisible(mul));
            changed = changed || prevState != item.gameObject.activeSelf;

            if(!item.gameObject.active)
                gameState.IsUnlocked(mul);
        }

        // Any change triggers a rebuild of all three multiplier lists, since the changed item
        // could be in any of them.
        if (changed)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(normalMultiplierList);
            LayoutRebuilder.ForceRebuildLayoutImmediate(specialMultiplierList);
            LayoutRebuilder.ForceRebuildLayoutImmediate(legendaryMultiplierList);
        }
    }

    void RefreshBoosters()
    {
        bool changed = false;
        foreach (BoosterSpec boost in config.boosters)
        {
            if (boost == config.giftBoxBooster)
                continue;


            UIBoosterItem item = boosterItems[boost];
            bool prevState = item.gameObject.activeSelf;
            item.gameObject.SetActive(gameState.IsVisible(boost));
            changed = changed || prevState != item.gameObject.activeSelf;
            if(!item.gameObject.active)
                gameState.IsUnlocked(boost);
        }

        if (changed)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(boosterList);
        }
    }

    /// <summary>
    /// With generate true, one tap is credited to the state; the automatic callers pass false to
    /// get only the effects. Every environment particle system with sub-emitters enabled fires
    /// sub-emitter 0 and plays its Animation, which it must have.
    /// </summary>
    public void Click(bool generate = true)
    {
        if (generate)
        {
            gameState.Click(1);
        }

        foreach (ParticleSystem part in environmentManager.particleSystems)
        {
            if (part.subEmitters.enabled)
            {
                part.TriggerSubEmitter(0);
                part.GetComponent<Animation>().Play();
            }
        }
    }

    [EnumAction(typeof(TutorialState))]
    public void ChangeTutorialState(int changeTo)
    {
        // The int from the UI event is cast back to TutorialState, stored, and reported to
        // analytics.
        TutorialState ts = (TutorialState)changeTo;
        Debug.Log("TutorialState changes to: " + ts);
        gameState.tutorialState = ts;

        MetricsManager.TutorialStep(ts);
    }

    public void Cheat()
    {
        gameState.currency += extraCash;
        gameState.totalEarnings += extraCash;
        gameState.gems += extraCash;
    }

    public void UnCheat()
    {
        // Only currency is reset; gems and total earnings keep what Cheat added.
        gameState.currency = 0;
    }

    /// <summary>
    /// Marks every level purchased. Each generator except the state's auto tapper becomes visible,
    /// unlocked and level 100, the level at which ParticleNumSync stops changing particle counts.
    /// </summary>
    public void OpenAll()
    {
        foreach (LevelSpec spec in config.levels)
        {
            gameState.levels[spec].purchased = true;
        }
        foreach (GeneratorSpec spec in config.generators)
        {
            Generator gen = gameState.generators[spec];
            if (spec != gameState.autoTapperSpec) {
                gen.visible = true;
                gen.unlocked = true;
                gen.level = 100;
            }
        }
    }

    public void Save()
    {
        Debug.Log("Main::Save");
        // The close time is stamped before serializing, and OnGameOpen measures time away from
        // this value.
        gameState.gameClosedTime = Utils.Now();
        string json = gameState.ToJson();
        PlayerPrefs.SetString(saveKey, json);
    }

    public GameState Load()
    {
        Debug.Log("Main::Load");
        // json is null when nothing was saved. Any exception from parsing, and a parsed state
        // whose _version is 0, both count as failure and lead to a fresh state.
        String json = PlayerPrefs.GetString(saveKey, null);
        if (json != null) {
            Debug.Log(json);
        }

        GameState gameState;
        try {
            gameState = GameState.FromJson (json);

            // HACK: Check if default version to see if parsing failed
            if (gameState._version == 0) {
                gameState = null;
            }
        } catch {
            gameState = null;
        }
		
        // A fresh state reports a game start and its initial tutorial step to analytics.
        if (gameState == null) {
            Debug.Log ("Load: gameState == null -> Creating new GameState");
            GameState newState = new GameState ();
            MetricsManager.GameStart();
            MetricsManager.TutorialStep(newState.tutorialState);

            return newState;
        }
        else {
            Debug.Log ("Load: Return deserialized GameState");
            return gameState;
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        Debug.LogFormat("Main::OnApplicationPause - {0}", pauseStatus);
        // Pause true means closing, just as focus false does below. Both can arrive for one
        // switch, and the gameIsOpen guard turns the second call into a no-op.
        OnGameChangeStatus(pauseStatus);
    }

    void OnApplicationFocus(bool focusStatus = false)
    {
        Debug.LogFormat("Main::OnApplicationFocus - {0}", focusStatus);
        OnGameChangeStatus(!focusStatus);
    }

    void OnApplicationQuit()
    {
        Debug.Log("Main::OnApplicationQuit");
        OnGameClose();
    }


    /// <summary>
    /// Records whether the open path ran last, so OnGameOpen and OnGameClose alternate instead of
    /// repeating.
    /// </summary>
    private bool gameIsOpen = false;
    public void OnGameChangeStatus(bool status)
    {
        if (status)
        {
            OnGameClose();
        }
        else
        {
            OnGameOpen();
        }
    }

    public void OnGameClose()
    {
        if (!gameIsOpen)
            return;

        gameIsOpen = false;


        Debug.Log("Main::OnGameClose");
        // While an ad is showing, the game is marked closed but nothing is collected, simulated or
        // saved.
        if (adManager.IsShowing())
            return;

        // Any unclaimed welcome-back reward is banked first. Then toCollect is replaced by the
        // earnings predicted over maxCollect seconds, and it is saved with the state.
        Collect(false);
        gameState.toCollect = gameState.Simulate(config.maxCollect, false);
        Save();

        string amount = Utils.AbbreviateNumber(gameState.toCollect);
        string[] titles = config.notificationTitles;
        string[] messages = config.notificationMessages;
        // Titles and messages take the abbreviated amount as {0}. Both arrays must be non-empty,
        // since indexing an empty array throws.
        string title = titles[new System.Random().Next(titles.Length)];
        string message = messages[new System.Random().Next(messages.Length)];

        // The notification fires maxCollect seconds after closing, the same span the prediction
        // covered.
        NotificationManager.Send(config.maxCollect, String.Format(title, amount), String.Format(message, amount), "Collect");
        Debug.LogFormat("Main::OnGameClose -- Future Collect: {1} for {0}secs", config.maxCollect, amount);
    }

    public void OnGameOpen()
    {
        if (gameIsOpen)
            return;

        gameIsOpen = true;

        Debug.LogFormat("Main::OnGameOpen - currency: {0}", gameState.currency);
        // Pending notifications are cleared on every open, including while an ad is showing.
        NotificationManager.CancelAll();
        if (adManager.IsShowing())
        {
            return;
        }

        // There are three cases, shown here with minCollect 60 and maxCollect 3600. A 30 s absence
        // is simulated and applied directly with no popup. A 600 s absence is simulated into
        // toCollect for the popup. A 7200 s absence is capped at 3600. An absence of exactly
        // minCollect or exactly maxCollect takes the direct path.
        double timeDelay = Utils.Now() - gameState.gameClosedTime;
        double elapsed;
        if (timeDelay > config.maxCollect)
        {
            // longer that maxCollect seconds - > simulate maxCollect and then give collect() options
            collected = false;
            timeDelay = config.maxCollect;
            // The result is not stored here, so toCollect keeps the amount predicted and saved in
            // OnGameClose.
            gameState.Simulate((float)timeDelay, true, false);
        }
        else if (timeDelay > config.minCollect && timeDelay < config.maxCollect)
        {
            // more than minCollect -> simulate timedelay and then give collect() options
            collected = false;
            gameState.toCollect = gameState.Simulate((float)timeDelay, true, false);
        }
        else
        {
            // The result is only logged; toCollect is zeroed, so no popup follows.
            elapsed = gameState.Simulate((float)timeDelay, true, true);
            collected = true;
            gameState.toCollect = 0;
            Debug.LogFormat("Main::OnGameOpen - Normal Collect {1} for {0}secs", timeDelay, elapsed);

        }


        // Any pending amount opens the welcome-back popup, closes every other listed popup and
        // hides the drawer tab if it is open.
        if (gameState.toCollect > 0)
        {
            // display welcome back popup!
            earnedWhileAwayText.text = Utils.AbbreviateNumber(gameState.toCollect);
            welcomeBackPopup.SetActive(true);
            foreach (GameObject popup in popups)
            {
                popup.gameObject.SetActive(false);
            }

            if (tabManager.drawer.active)
            {
                tabManager.HideCurrent();
            }


            Debug.LogFormat("Main::OnGameOpen - Popup Collect {1} for {0}secs", timeDelay, gameState.toCollect);


        }
    }

    public void OnLevelUnlock()
    {
        Debug.Log("Main::OnLevelUnlock");
        // These unlock handlers are subscribed in Start and light the matching tab's new badge;
        // the log event handler only logs.
        levelNewIcon.gameObject.SetActive(true);
    }

    public void OnGeneratorUnlock()
    {
        Debug.Log("Main::OnGeneratorUnlock");
        generatorNewIcon.gameObject.SetActive(true);
    }

    public void OnMultiplierUnlock()
    {
        Debug.Log("Main::OnMultiplierUnlock");
        multiplierNewIcon.gameObject.SetActive(true);
    }

    public void OnBoosterUnlock()
    {
        Debug.Log("Main::OnBoosterUnlock");
        boosterNewIcon.gameObject.SetActive(true);
    }

    public void OnLogEventUnlock()
    {
        Debug.Log("Main::OnLogEventUnlock");
    }

    public void PlayAd()
    {
        adManager.Show(OnAdPlayed);
    }

    public void OnAdPlayed(bool seen)
    {
    }
}
