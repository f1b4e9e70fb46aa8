// The host's part, as the Unity editor would have stored it: the prefabs that the game data names
// (the item cards, the tutorial arrows, one environment per level) and the Loader and Main scenes
// with every object and field that the scripts expect.
using System;
using System.Linq;
using Cybevex.Clicker;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Keeps the loaded game data and the scene builders. Register must run before either scene is
/// built, because BuildMain, Step and Generator all read config.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Set once by Register. The tutorial rules, the particle syncs and Main all read their specs
    /// from this one object.
    /// </summary>
    public static GameConfig config;

    /// <summary>
    /// Names of the environment prefabs. Each is built with one child per particle id.
    /// </summary>
    static readonly string[] environments = { "SkinEnv", "MouthEnv", "LungEnv" };
    /// <summary>
    /// These child names double as generator ids. Register looks each one up with First, which
    /// throws InvalidOperationException when config has no generator with that id.
    /// </summary>
    static readonly string[] particles = { "tapper", "poxasaur", "amoeba", "plague" };
    /// <summary>
    /// Used both for the inactive booster colour and for the label colour of tabs whose panel is
    /// hidden.
    /// </summary>
    static readonly Color grey = new Color(0.5f, 0.5f, 0.5f);

    // Builds the prefabs, loads the game data and registers the scenes; Host.LoadScene starts one.
    public static void Register()
    {
        Host.Reset();
        BuildPrefabs();
        config = Resources.Load<GameConfig>("GameConfig");
        // GetComponentsInChildren(true) also reaches inactive children. Each ParticleNumSync takes
        // the generator spec whose id equals its object's name, for example the child "tapper"
        // gets the "tapper" generator.
        foreach (LevelSpec level in config.levels)
            foreach (ParticleNumSync sync in level.environment.GetComponentsInChildren<ParticleNumSync>(true))
                sync.genSpec = Generator(sync.name);
        // The arrows get the rules of steps 1 to 4, the same as the hints built in BuildMain for
        // those steps. Each arrow therefore shows in the same tutorial state as its hint.
        config.tutorialArrow.GetComponent<TutorialElement>().unlockRules = Step(1);
        config.tutorialArrow2.GetComponent<TutorialElement>().unlockRules = Step(2);
        config.tutorialArrowLevel.GetComponent<TutorialElement>().unlockRules = Step(3);
        config.tutorialArrowMultiplier.GetComponent<TutorialElement>().unlockRules = Step(4);
        // Only the builders are handed over here. BuildMain needs config and the tutorial states,
        // so it depends on the assignments above having run.
        Host.RegisterScene("Loader", BuildLoader);
        Host.RegisterScene("Main", BuildMain);
    }

    /// <summary>
    /// Linear search by id. A missing id throws rather than returning null, so a misspelt id fails
    /// at registration.
    /// </summary>
    static GeneratorSpec Generator(string id) => config.generators.First(g => g.id == id);

    // The tutorial's steps: the state each shows in, what ends it, and the state that follows.
    static readonly TutorialState[] states = { TutorialState.Tap, TutorialState.Upgrade, TutorialState.Recruit, TutorialState.Infect, TutorialState.Mutate, TutorialState.Completed };

    /// <summary>
    /// Returns two rules: the first matches the tutorial state of the step and the second is what
    /// ends it. For example, Step(1) gives state Upgrade plus "tapper" at level 2. Valid steps are
    /// 0 to 4, since ends has five entries while states has six.
    /// </summary>
    static LogRule[] Step(int step)
    {
        // Built anew on each call, so the hint and the arrow of one step hold separate but equal
        // rule objects.
        LogRule[] ends =
        {
            new LogRule { type = LogRule.RuleType.UpToCurrency, currency = 15 },
            new LogRule { type = LogRule.RuleType.UpToGeneratorLevel, genSpec = Generator("tapper"), level = 2 },
            new LogRule { type = LogRule.RuleType.UpToGeneratorLevel, genSpec = Generator("poxasaur"), level = 1 },
            new LogRule { type = LogRule.RuleType.LevelNotBought, spec = config.mouthSpecTut },
            new LogRule { type = LogRule.RuleType.UpToMultiplierLevel, mulSpec = config.mulTutorial, level = 1 },
        };
        return new[] { new LogRule { type = LogRule.RuleType.TutorialState, tutorialState = states[step] }, ends[step] };
    }

    /// <summary>
    /// Every UI object starts here with a RectTransform. A null parent makes it a root. Passing
    /// active false leaves it hidden until a script or listener turns it on, as with the "new!"
    /// labels and the drawer panels.
    /// </summary>
    static GameObject Node(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

    static Text Label(string name, Transform parent, string text = "", bool active = true)
    {
        var label = Add<Text>(Node(name, parent, active));
        label.text = text;
        return label;
    }

    /// <summary>
    /// The `if (target)` uses Unity's object truth test, so no listener is added without a target.
    /// Buttons built that way get their click handler later, as the cards do in Bind.
    /// </summary>
    static Button Press(string name, Transform parent, UnityEngine.Object target = null, string method = null, object argument = null)
    {
        var button = Add<Button>(Node(name, parent));
        if (target) button.onClick.AddPersistentListener(target, method, argument);
        return button;
    }

    /// <summary>
    /// Each call adds its own SFXTrigger to the button's object, and that trigger's Play runs from
    /// the same onClick as the button's other listeners.
    /// </summary>
    static void Sound(Button button, AudioConfig.SFX sfx)
    {
        var trigger = Add<SFXTrigger>(button.gameObject);
        trigger.sfx = sfx;
        button.onClick.AddPersistentListener(trigger, "Play");
    }

    /// <summary>
    /// The state is set before any listener exists. The SFX and Music toggles get their listeners
    /// afterwards, so this initial value does not reach them.
    /// </summary>
    static Toggle Switch(string name, Transform parent, bool on)
    {
        var toggle = Add<Toggle>(Node(name, parent));
        toggle.isOn = on;
        return toggle;
    }

    /// <summary>
    /// The cast always holds, because Node gives every object a RectTransform. Main's lists are
    /// these nodes, and cards are presumably placed under them.
    /// </summary>
    static RectTransform List(string name, GameObject panel)
    {
        var list = Node(name, panel.transform);
        Add<DetectScrollRect>(list);
        return (RectTransform)list.transform;
    }

    /// <summary>
    /// Each prefab wires every field its card script reads to a named child. A missing child would
    /// surface as a null field in that script's Update.
    /// </summary>
    static void BuildPrefabs()
    {
        Host.Prefab("GeneratorItem", root =>
        {
            var item = Add<UIGeneratorItem>(root);
            var t = root.transform;
            item.name = Label("Name", t);
            item.icon = Add<Image>(Node("Icon", t));
            item.level = Label("Level", t);
            item.income = Label("Income", t);
            item.progress = Add<Slider>(Node("Progress", t));
            item.lockedText = Label("Locked", t);
            // No click listener is attached here; UIGeneratorItem.Bind adds OnClick when a
            // generator is attached.
            item.upgradeButton = Press("Upgrade", t);
            // The cost text is a child of the upgrade button, so its path runs through "Upgrade".
            item.cost = Label("Cost", item.upgradeButton.transform);
            Sound(item.upgradeButton, AudioConfig.SFX.Upgrade);
            // The indicator starts hidden. Only the card's unlock callback turns it on.
            item.newIndicator = Label("New", t, "new!", false).gameObject;
        });
        Host.Prefab("LevelItem", root =>
        {
            var item = Add<UILevelItem>(root);
            var t = root.transform;
            item.name = Label("Name", t);
            item.icon = Add<Image>(Node("Icon", t));
            item.lockedText = Label("Locked", t);
            // UILevelItem.Update switches this and "Current" on and off every frame, so their
            // starting state does not last.
            item.purchased = Label("Infected", t, "infected").gameObject;
            item.current = Label("Current", t, "you are here").gameObject;
            item.purchaseButton = Press("Infect", t);
            item.cost = Label("Cost", item.purchaseButton.transform);
            Sound(item.purchaseButton, AudioConfig.SFX.Infect);
            item.newIndicator = Label("New", t, "new!", false).gameObject;
        });
        Host.Prefab("MultiplierItem", root =>
        {
            var item = Add<UIMultiplierItem>(root);
            var t = root.transform;
            item.name = Label("Name", t);
            item.icon = Add<Image>(Node("Icon", t));
            item.benefitText = Label("Benefit", t);
            item.level = Label("Level", t);
            item.lockedText = Label("Locked", t);
            item.purchaseButton = Press("Mutate", t);
            item.cost = Label("Cost", item.purchaseButton.transform);
            // The sprite is left empty here. UIMultiplierItem.Update copies the mutation's
            // currency icon into it.
            item.currencyIcon = Add<Image>(Node("Currency", item.purchaseButton.transform));
            Sound(item.purchaseButton, AudioConfig.SFX.Mutation);
            item.newIndicator = Label("New", t, "new!", false).gameObject;
        });
        Host.Prefab("BoosterItem", root =>
        {
            var item = Add<UIBoosterItem>(root);
            var t = root.transform;
            item.name = Label("Name", t);
            item.icon = Add<Image>(Node("Icon", t));
            item.infoPanel = Node("Info", t);
            item.description = Label("Description", item.infoPanel.transform);
            item.lockedText = Label("Locked", t);
            item.lockIcon = Label("Lock", t, "locked");
            item.boosterButton = Press("Boost", t);
            var b = item.boosterButton.transform;
            // The three button captions sit under one node. The cost is a child of "Buy", so
            // hiding Buy hides the cost with it.
            item.buttonText = Node("Label", b);
            item.activate = Label("Activate", item.buttonText.transform, "activate").gameObject;
            item.watch = Label("Watch", item.buttonText.transform, "watch a video").gameObject;
            item.buy = Label("Buy", item.buttonText.transform, "buy for gems").gameObject;
            item.cost = Label("Cost", item.buy.transform);
            // Both timers start hidden.
            item.activeTimer = Label("ActiveTimer", t, "", false);
            item.cooldownTimer = Label("CooldownTimer", t, "", false);
            Sound(item.boosterButton, AudioConfig.SFX.Booster);
            item.newIndicator = Label("New", t, "new!", false).gameObject;
        });
        Host.Prefab("LogItem", root =>
        {
            var item = Add<UILogItem>(root);
            var t = root.transform;
            item.button = Press("Open", t);
            item.entryName = Label("Name", item.button.transform);
            item.icon = Add<Image>(Node("Icon", t));
            // The entry text starts hidden; UILogItem.OnClick flips it each press.
            item.text = Label("Text", t, "", false);
            Sound(item.button, AudioConfig.SFX.Button);
            item.newIndicator = Label("New", t, "new!", false).gameObject;
        });
        // The four arrow prefabs share one build. Each arrow starts inactive, and only its
        // TutorialElement's before event makes it visible. Register fills in the unlock rules
        // later.
        foreach (string name in new[] { "TutorialArrow", "TutorialArrow2", "TutorialArrowLevel", "TutorialArrowMultiplier" })
            Host.Prefab(name, root =>
            {
                Add<Text>(root).text = "^ here";
                Add<TutorialElement>(root).before.AddPersistentListener(root, "SetActive", true);
                root.SetActive(false);
            });
        // Every environment gets the same four children. Each child has a particle system with
        // sub-emitters on, an Animation and a ParticleNumSync.
        foreach (string name in environments)
            Host.Prefab(name, root =>
            {
                foreach (string id in particles)
                {
                    var go = new GameObject(id);
                    go.transform.parent = root.transform;
                    var subEmitters = Add<ParticleSystem>(go).subEmitters;
                    subEmitters.enabled = true;
                    Add<Animation>(go);
                    Add<ParticleNumSync>(go);
                }
            });
    }

    /// <summary>
    /// The Loader scene holds only a canvas with a progress slider and the Loader script.
    /// </summary>
    static void BuildLoader()
    {
        var canvas = Node("Canvas", null);
        Add<Canvas>(canvas);
        Add<Slider>(Node("Progress", canvas.transform));
        Add<Loader>(new GameObject("Loader"));
    }

    static void BuildMain()
    {
        // Main is created first so that the buttons built below can name it as their listener
        // target.
        var main = Add<Main>(new GameObject("Main"));
        main.config = config;
        main.activeBooster = new Color(1, 0.8f, 0);
        main.inactiveBooster = grey;

        var rig = new GameObject("CameraRig");
        Add<Animation>(rig);
        var camera = new GameObject("Camera");
        camera.transform.parent = rig.transform;
        Add<Camera>(camera);

        // Both exposed volumes start at 0. The SFX group points back at this mixer, which
        // GameSettings also receives.
        var mixer = new AudioMixer { name = "Mixer" };
        mixer.SetFloat("Music", 0);
        mixer.SetFloat("SFX", 0);
        var audioConfig = ScriptableObject.CreateInstance<AudioConfig>();
        audioConfig.sfxMixerGroup = new AudioMixerGroup { name = "SFX", audioMixer = mixer };
        // Reflection maps each SFX value to the AudioConfig field of the same name in lower case;
        // for example, SFX.Upgrade sets the field "upgrade" to a clip named "Upgrade.wav".
        // GetField returns null for a value without such a public field, and SetValue then throws.
        foreach (AudioConfig.SFX sfx in Enum.GetValues(typeof(AudioConfig.SFX)))
            typeof(AudioConfig).GetField(sfx.ToString().ToLower()).SetValue(audioConfig, new AudioClip { name = sfx + ".wav" });
        var audio = new GameObject("Audio");
        Add<GameSettings>(audio).mixer = mixer;
        Add<AudioManager>(audio).config = audioConfig;
        Add<EventSystem>(new GameObject("EventSystem"));

        var canvasObject = Node("Canvas", null);
        Add<Canvas>(canvasObject);
        var c = canvasObject.transform;

        // The drawer object carries UIDrawer, UITabManager and a SwipeTracker. That SwipeTracker
        // gets no tab manager, unlike the ones on the tap area and the tab buttons.
        var drawerObject = Node("Drawer", c);
        var drawer = Add<UIDrawer>(drawerObject);
        var tabs = Add<UITabManager>(drawerObject);
        tabs.drawer = drawer;
        main.tabManager = tabs;
        Add<SwipeTracker>(drawerObject);
        // Closing goes through HideCurrent, so the closed tab becomes the previous tab.
        drawer.hideButton = Press("Close", drawerObject.transform, tabs, "HideCurrent").gameObject;

        // Shell's "tap" command presses this path, "Canvas/TapArea". The press calls Main.Click
        // with true, plays the tap sound, and reaches OnPress through the pointer-down that Shell
        // sends first.
        var tap = Press("TapArea", c, main, "Click", true);
        Sound(tap, AudioConfig.SFX.Tap);
        Add<OnPress>(tap.gameObject);
        Add<SwipeTracker>(tap.gameObject).tabManager = tabs;
        var tapParticles = Node("TapParticles", c);
        var subEmitters = Add<ParticleSystem>(tapParticles).subEmitters;
        subEmitters.enabled = true;
        // The same click also fires the tap particles' sub-emitter trigger.
        tap.onClick.AddPersistentListener(Add<TriggerSubEmmiter>(tapParticles), "Trigger");

        var infection = Node("Infection", c);
        // InfectionLevel drives a Slider that sits on its own object.
        Add<InfectionLevel>(infection).slider = Add<Slider>(infection);
        main.boosterAnim = Add<Image>(Node("BoosterIcon", c));
        Add<Animation>(main.boosterAnim.gameObject);
        main.nonAnimBoosterIcon = Add<Image>(Node("BoosterIconStill", c));

        var gift = Press("GiftBox", c);
        var giftButton = Add<BoosterButton>(gift.gameObject);
        giftButton.spec = config.giftBoxBooster;
        // The gift box is a BoosterButton of type SetActive for the gift booster. Its click calls
        // Activate and plays the Gift sound.
        giftButton.type = BoosterButton.BoosterButtonType.SetActive;
        gift.onClick.AddPersistentListener(giftButton, "Activate");
        Sound(gift, AudioConfig.SFX.Gift);

        var support = Press("Support", c);
        support.onClick.AddPersistentListener(Add<OpenURL>(support.gameObject), "OpenBrowserSupport");
        // These buttons call the named Main methods with no argument.
        Press("WatchAd", c, main, "PlayAd");
        Press("Cheat", c, main, "Cheat");
        Press("UnCheat", c, main, "UnCheat");
        Press("OpenAll", c, main, "OpenAll");

        // Settings starts hidden. The SettingsButton shows it, its Close hides it, and it is
        // Main's only popup.
        var settings = Node("Settings", c, false);
        Press("SettingsButton", c, settings, "SetActive", true);
        Press("Close", settings.transform, settings, "SetActive", false);
        var sfxToggle = Switch("SFX", settings.transform, true);
        // Each toggle script also receives a reference back to its Toggle, set on the next line.
        sfxToggle.onValueChanged.AddPersistentListener(Add<SFXToggle>(sfxToggle.gameObject), "onToggleChange");
        sfxToggle.GetComponent<SFXToggle>().toggle = sfxToggle;
        var musicToggle = Switch("Music", settings.transform, true);
        musicToggle.onValueChanged.AddPersistentListener(Add<MusicToggle>(musicToggle.gameObject), "onToggleChange");
        musicToggle.GetComponent<MusicToggle>().toggle = musicToggle;

        var popup = Node("WelcomeBack", c, false);
        main.welcomeBackPopup = popup;
        main.popups = new[] { settings };
        main.earnedWhileAwayText = Label("Amount", popup.transform);
        // Collect takes false from this button and true from CollectX2, which passes through
        // AdButton's onAdSeen rather than onClick.
        Press("Collect", popup.transform, main, "Collect", false);
        Add<AdButton>(Press("CollectX2", popup.transform).gameObject).onAdSeen.AddPersistentListener(main, "Collect", true);

        // The panels are drawer children that start hidden. UITabManager.Show activates one at a
        // time.
        GameObject Panel(string name) => Node(name, drawerObject.transform, false);
        var generators = Panel("Generators");
        main.generatorList = List("List", generators);
        foreach (BulkManager.Mode mode in Enum.GetValues(typeof(BulkManager.Mode)))
            Add<BulkToggle>(Switch(mode.ToString(), generators.transform, mode == BulkManager.Mode.x1).gameObject).mode = mode;
        var levels = Panel("Levels");
        main.levelList = List("List", levels);
        var multipliers = Panel("Mutations");
        // The Mutations panel holds three lists, one per group: Normal, Special and Legendary.
        main.normalMultiplierList = List("Normal", multipliers);
        main.specialMultiplierList = List("Special", multipliers);
        main.legendaryMultiplierList = List("Legendary", multipliers);
        var boosters = Panel("Boosters");
        main.boosterList = List("List", boosters);
        var journal = Panel("Journal");
        main.logEventList = List("List", journal);

        var bar = Node("Tabs", c);
        // Each tab shows its panel through tabs.Show and also takes swipes. Its label's colour
        // follows whether the panel is active. The returned Image sits on the hidden "new!" label,
        // for Main to turn on.
        Image Tab(string name, GameObject panel)
        {
            var button = Press(name, bar.transform);
            var tab = Add<UITabButton>(button.gameObject);
            tab.panel = panel;
            button.onClick.AddPersistentListener(tabs, "Show", tab);
            Add<SwipeTracker>(button.gameObject).tabManager = tabs;
            var label = Add<TextColor>(Label("Label", button.transform, panel.name).gameObject);
            label.target = panel;
            label.activeColor = Color.white;
            label.inactiveColor = grey;
            var newIcon = Label("New", button.transform, "new!", false);
            return Add<Image>(newIcon.gameObject);
        }
        main.generatorNewIcon = Tab("GeneratorsTab", generators);
        main.levelNewIcon = Tab("LevelsTab", levels);
        main.multiplierNewIcon = Tab("MutationsTab", multipliers);
        main.boosterNewIcon = Tab("BoostersTab", boosters);
        main.logEventNewIcon = Tab("JournalTab", journal);

        var tutorial = Node("Tutorial", c);
        string[] hints = { "Tap the skin to grow", "Upgrade your taps", "Recruit a Poxasaur", "Infect the mouth", "Grow Sharp Claws" };
        // Five hints for steps 0 to 4. Each is named after its state, such as "HintTap", and
        // starts hidden. Only step 0 is the entry point.
        for (int step = 0; step < hints.Length; step++)
        {
            var hint = Label("Hint" + states[step], tutorial.transform, hints[step], false).gameObject;
            var element = Add<TutorialElement>(hint);
            element.tutorialEntryPoint = step == 0;
            element.unlockRules = Step(step);
            element.before.AddPersistentListener(hint, "SetActive", true);
            // Ending a step moves to the next state; for example, when step 0 (Tap) ends,
            // ChangeTutorialState gets the int value of Upgrade. The last hint passes Completed.
            element.after.AddPersistentListener(main, "ChangeTutorialState", (int)states[step + 1]);
            Add<SFXTrigger>(hint).sfx = AudioConfig.SFX.Tutorial;
        }
    }
}
