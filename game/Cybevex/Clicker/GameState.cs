/*
 * Root of the saved game: currencies plus one runtime object per configured generator, level,
 * multiplier, log event and booster, each keyed by its spec asset. The static config must be set
 * before a GameState is constructed or loaded, since both read it. Initialize creates the runtime
 * objects and builds index lists from generator and booster specs to the multipliers and boosters
 * that affect them. Simulate drives each tick: generators produce income, boosters add their extra
 * and the total is earned. Saving flattens the maps into arrays, and loading matches entries back
 * to specs by id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cybevex.Clicker
{
    [Serializable]
    public class GameState : ISerializationCallbackReceiver
    {
        /// <summary>
        /// Static, so it is shared by every instance and not saved.
        /// </summary>
        public static GameConfig config;

        /// <summary>
        /// Starting gem balance for a new game; a load overwrites it.
        /// </summary>
        public double gems = 500;

        /// <summary>
        /// totalEarnings only grows through Earn, while currency also falls through Spend, so it
        /// tracks lifetime income.
        /// </summary>
        public double totalEarnings;
        public double currency;

        /// <summary>
        /// JsonUtility does not serialize dictionaries, so these maps are rebuilt at run time and
        /// the _storage arrays below carry their contents.
        /// </summary>
        [NonSerialized]
        public Dictionary<GeneratorSpec, Generator> generators;
        [NonSerialized]
        public Dictionary<LevelSpec, Level> levels;
        [NonSerialized]
        public Dictionary<MultiplierSpec, Multiplier> multipliers;
        [NonSerialized]
        public Dictionary<LogEventSpec, LogEvent> logEvents;
        [NonSerialized]
        public Dictionary<BoosterSpec, Booster> boosters;
        /// <summary>
        /// Index lists of every multiplier whose benefits name a generator or booster spec, and of
        /// every booster whose spec lists a generator; rebuilt on each Initialize.
        /// </summary>
        [NonSerialized]
        public Dictionary<GeneratorSpec, List<Multiplier>> generatorMultipliers;
        [NonSerialized]
        public Dictionary<BoosterSpec, List<Multiplier>> boosterMultipliers;
        [NonSerialized]
        public Dictionary<GeneratorSpec, List<Booster>> generatorBoosters;
        [NonSerialized]
        public BulkManager bulkManager;

        [NonSerialized]
        public GeneratorSpec autoTapperSpec;
        [NonSerialized]
        public GeneratorSpec autoTapperBoosterSpec;
        [NonSerialized]
        public GeneratorSpec regularTapperSpec;

        [NonSerialized]
        public LevelSpec currentLevelSpec;
        public double gameClosedTime;
        public double toCollect;

        public TutorialState tutorialState;

        /// <summary>
        /// These arrays are filled only when saving and read only when loading.
        /// </summary>
        public int _version = 1;
        public Generator[] _generatorStorage;
        public Level[] _levelStorage;
        public Multiplier[] _multiplierStorage;
        public LogEvent[] _logEventStorage;
        public Booster[] _boosterStorage;

        public string _currentLevelSpecId;

        /// <summary>
        /// The tapper specs must be copied before Initialize, because each Booster constructor
        /// compares its spec's affected generators against autoTapperBoosterSpec.
        /// </summary>
        public GameState()
        {
            Debug.Log("GameState Constructor");
            autoTapperBoosterSpec = config.autoTapperBoosterSpec;
            autoTapperSpec = config.autoTapperSpec;
            regularTapperSpec = config.regularTapperSpec;
            generators = new Dictionary<GeneratorSpec, Generator>();
            levels = new Dictionary<LevelSpec, Level>();
            multipliers = new Dictionary<MultiplierSpec, Multiplier>();
            boosters = new Dictionary<BoosterSpec, Booster>();
            logEvents = new Dictionary<LogEventSpec, LogEvent>();
            generatorMultipliers = new Dictionary<GeneratorSpec, List<Multiplier>>();
            boosterMultipliers = new Dictionary<BoosterSpec, List<Multiplier>>();
            generatorBoosters = new Dictionary<GeneratorSpec, List<Booster>>();
            bulkManager = new BulkManager();
            Initialize();
        }

        /// <summary>
        /// Called by the constructor and after loading; whether each map is already empty decides
        /// between creating objects and only relinking them.
        /// </summary>
        public void Initialize()
        {
            DateTime start = DateTime.UtcNow;
            Initialize(config.generators);
            Initialize(config.levels);
            Initialize(config.multipliers);
            Initialize(config.boosters);
            Initialize(config.logEvents);
            DateTime end = DateTime.UtcNow;
            Debug.LogFormat("Initialize took {0}ms", (end - start).TotalMilliseconds);
        }

        /// <summary>
        /// On an empty map each spec gets a new runtime object and a duplicate in the config is
        /// skipped with a warning. If the map already has entries, as after a load, only the
        /// back-pointer to this state is reset, which expects every configured spec to have an
        /// entry.
        /// </summary>
        void Initialize(GeneratorSpec[] generatorSpecs)
        {
            bool isInit = generators.Count > 0;
            for (int i = 0; i < generatorSpecs.Length; i++) {
                GeneratorSpec spec = generatorSpecs[i];
                if (isInit) {
                    generators[spec].gameState = this;
                } else {
                    if (!generators.ContainsKey(spec)) {
                        generators[spec] = new Generator(this, spec);
                    } else {
                        Debug.LogWarning("Duplicated GeneratorSpec: " + spec);
                    }
                }
            }
        }
        void Initialize(LevelSpec[] levelSpecs)
        {
            bool isInit = levels.Count > 0;
            for (int i = 0; i < levelSpecs.Length; i++) {
                LevelSpec spec = levelSpecs[i];
                if (isInit) {
                    levels[spec].gameState = this;
                } else {
                    if (!levels.ContainsKey(spec)) {
                        levels[spec] = new Level(this, spec);
                    } else {
                        Debug.LogWarning("Duplicated Level Spec: " + spec);
                    }
                }
            }
        }

        void Initialize(LogEventSpec[] logEventSpecs)
        {
            bool isInit = logEvents.Count > 0;
            for (int i = 0; i < logEventSpecs.Length; i++) {
                LogEventSpec spec = logEventSpecs[i];
                if (isInit) {
                    logEvents[spec].gameState = this;
                } else {
                    if (!logEvents.ContainsKey(spec)) {
                        logEvents[spec] = new LogEvent(this, spec);
                    } else {
                        Debug.LogWarning("Duplicated Log Spec : " + spec);
                    }
                }
            }
        }

        void Initialize(BoosterSpec[] boosterSpecs)
        {
            bool isInit = boosters.Count > 0;
            for (int i = 0; i < boosterSpecs.Length; i++) {
                BoosterSpec spec = boosterSpecs[i];
                if (isInit) {
                    boosters[spec].gameState = this;
                } else {
                    if (!boosters.ContainsKey(spec)) {
                        boosters[spec] = new Booster(this, spec);
                    } else {
                        Debug.LogWarning("Duplicated Booster Spec: " + spec);
                    }
                }
            }
            // Cleared and rebuilt in config order, so each generator's booster list follows the
            // booster array order.
            generatorBoosters.Clear();
            for (int i = 0; i < boosterSpecs.Length; i++) {
                BoosterSpec boosterSpec = boosterSpecs[i];
                foreach (GeneratorSpec generatorSpec in boosterSpec.generatorsAffected)
                {
                    if (!generatorBoosters.ContainsKey(generatorSpec)) {
                        generatorBoosters[generatorSpec] = new List<Booster>();
                    }
                    generatorBoosters[generatorSpec].Add(boosters[boosterSpec]);
                }

            }
        }

        void Initialize(MultiplierSpec[] multiplierSpecs)
        {
            bool isInit = multipliers.Count > 0;
            for (int i = 0; i < multiplierSpecs.Length; i++) {
                MultiplierSpec spec = multiplierSpecs[i];
                if (isInit) {
                    multipliers[spec].gameState = this;
                } else {
                    if (!multipliers.ContainsKey(spec)) {
                        multipliers[spec] = new Multiplier(this, spec);
                    } else {
                        Debug.LogWarning("Duplicated Multiplier Spec: " + spec);
                    }
                }
            }
            // Each multiplier is filed under every generator and booster spec named in any of its
            // benefits; both indexes are cleared first so repeated calls do not stack entries.
            generatorMultipliers.Clear();
            boosterMultipliers.Clear();
            for (int i = 0; i < multiplierSpecs.Length; i++) {
                MultiplierSpec spec = multiplierSpecs[i];
                Multiplier multiplier = multipliers[spec];
                Benefit[] benefits = spec.benefits;
                for (int j = 0; j < benefits.Length; j++) {
                    Benefit benefit = benefits[j];
                    foreach (GeneratorSpec generatorSpec in benefit.generatorSpecs) {
                        if (!generatorMultipliers.ContainsKey(generatorSpec)) {
                            generatorMultipliers[generatorSpec] = new List<Multiplier>();
                        }
                        generatorMultipliers[generatorSpec].Add(multiplier);
                    }
                    foreach (BoosterSpec boosterSpec in benefit.boosterSpecs)
                    {
                        if(!boosterMultipliers.ContainsKey(boosterSpec))
                        {
                            boosterMultipliers[boosterSpec] = new List<Multiplier>();
                        }
                        boosterMultipliers[boosterSpec].Add(multiplier);
                    }
                    
                }
            }
        }

        /// <summary>
        /// Returns a new empty list when nothing targets the spec, so callers can loop without a
        /// null check.
        /// </summary>
        public List<Multiplier> GetGeneratorMultipliers(GeneratorSpec generatorSpec)
        {
            if (generatorMultipliers.ContainsKey(generatorSpec)) {
                return generatorMultipliers[generatorSpec];
            } else {
                return new List<Multiplier>();
            }
        }

        /// <summary>
        /// Does not check the balance; callers such as Generator.Upgrade check first.
        /// </summary>
        public void Spend(double amount)
        {
            currency -= amount;
        }
        public void SpendGems(double amount) { gems -= amount; }
        public void SpendLegendary(double amount) {}

        /// <summary>
        /// Income raises both the spendable balance and the lifetime total.
        /// </summary>
        public void Earn(double amount)
        {
            totalEarnings += amount;
            currency += amount;
        }
        public void EarnGems(double amount) { gems += amount; }
        public void EarnLegendary(double amount) { }

        /// <summary>
        /// Each click pays the summed click income, so Click(5) earns five times
        /// CalculateClickIncome.
        /// </summary>
        public void Click(int clicks = 1)
        {
            double income = CalculateClickIncome();
            Earn(income * clicks);
        }

        /// <summary>
        /// A generator whose computed click income is 0, such as one at level 0 with a positive
        /// income coefficient, adds its spec's base click income instead; e.g. one generator giving
        /// 4 and one at level 0 with base 1 sum to 5.
        /// </summary>
        public double CalculateClickIncome()
        {
            double clickIncome = 0;

            foreach (Generator generator in generators.Values) {
                double generated = generator.GenerateClickIncome();
                clickIncome += generated != 0 ? generated : generator.spec.clickIncome;
            }
            return clickIncome;
        }

        /// <summary>
        /// updateState defaults to false, so a call previews income without moving generator
        /// timers.
        /// </summary>
        public double CalculateIncome(float deltaTime, bool updateState = false)
        {
            double income = 0;
            foreach (Generator generator in generators.Values) {
                double generated = generator.Generate(deltaTime, updateState);
                income += generated;
            }
            return income;
        }

        /// <summary>
        /// Only positive booster results are added.
        /// </summary>
        public double CalculateBoosterIncome(float deltaTime, bool updateState)
        {
            double income = 0;
            foreach(Booster booster in boosters.Values)
            {

                double generated = booster.Boost(deltaTime, updateState);
                if(generated > 0)
                    income += generated;
            }
            return income;
        }

        /// <summary>
        /// Income is credited only when both updateState and earn are true; with updateState false
        /// this only predicts income for deltaTime. Generators are run before boosters.
        /// </summary>
        public double Simulate(float deltaTime, bool updateState = true, bool earn = true)
        {
            double income = CalculateIncome(deltaTime, updateState);
            income += CalculateBoosterIncome(deltaTime, updateState);

            if (updateState) {
                if (earn)
                {
                    Earn(income);
                }
            }

            return income;
        }

        public bool IsVisible(GeneratorSpec gen) { return generators[gen].IsVisible(); }
        public bool IsVisible(LevelSpec lvl) { return levels[lvl].IsVisible(); }
        public bool IsVisible(MultiplierSpec mul) { return multipliers[mul].IsVisible(); }
        public bool IsVisible(BoosterSpec boost) { return boosters[boost].IsVisible(); }

        public bool IsUnlocked(BoosterSpec boost) { return boosters[boost].IsUnlocked(); }
        public bool IsUnlocked(GeneratorSpec gen) { return generators[gen].IsUnlocked(); }
        public bool IsUnlocked(LevelSpec lvl) { return levels[lvl].IsUnlocked(); }
        public bool IsUnlocked(MultiplierSpec mul) { return multipliers[mul].IsUnlocked(); }
        public bool IsUnlocked(LogEventSpec log) { return logEvents[log].IsUnlocked(); }

        /// <summary>
        /// A generator counts as bought from level 1, a level by its purchased flag.
        /// </summary>
        public bool IsBought(GeneratorSpec gen) { return generators[gen].level > 0; }
        public bool IsBought(LevelSpec lvl) { return levels[lvl].purchased; }

        /// <summary>
        /// True when at least one booster is in its active phase.
        /// </summary>
        public bool BoosterIsActive() {
            bool result = false;
            foreach (Booster booster in boosters.Values)
            {
                if(booster.state == Booster.State.Active)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Fraction of levels purchased, e.g. 3 of 12 gives 0.25; with no levels the float division
        /// yields NaN.
        /// </summary>
        public float InfectionLevel()
        {
            int count = 0;
            foreach (Level level in levels.Values)
            {
                if (level.purchased) count++;
            }
            return ((float)count)/levels.Values.Count;
        }

        /// <summary>
        /// JsonUtility calls OnBeforeSerialize first, so the maps reach the output through the
        /// storage arrays.
        /// </summary>
        public string ToJson()
        {
            return JsonUtility.ToJson(this);
        }

        public static GameState FromJson(string json)
        {
            return JsonUtility.FromJson<GameState>(json);
        }

        /// <summary>
        /// Copies each map's values in enumeration order; the order does not matter because loading
        /// matches by specId. currentLevelSpec must be set, since its id is read without a null
        /// check.
        /// </summary>
        public void OnBeforeSerialize()
        {
            _generatorStorage = new Generator[generators.Count];
            int i = 0;
            foreach (Generator generator in generators.Values) {
                _generatorStorage[i++] = generator;
            }
            i = 0;
            _levelStorage = new Level[levels.Count];
            foreach (Level level in levels.Values) {
                _levelStorage[i++] = level;
            }
            i = 0;
            _multiplierStorage = new Multiplier[multipliers.Count];
            foreach (Multiplier multiplier in multipliers.Values) {
                _multiplierStorage[i++] = multiplier;
            }
            i = 0;
            _logEventStorage = new LogEvent[logEvents.Count];

            foreach (LogEvent log in logEvents.Values)
            {
                _logEventStorage[i++] = log;
            }

            i = 0;
            _boosterStorage = new Booster[boosters.Count];
            foreach (Booster booster in boosters.Values)
            {
                _boosterStorage[i++] = booster;
            }

            _currentLevelSpecId = currentLevelSpec.id;
        }

        /// <summary>
        /// Each saved entry is reattached to the config spec with the same id and stored in its
        /// map, replacing any entry under that spec; entries whose id is no longer configured are
        /// dropped. The maps must already exist here. Initialize then resets every object's
        /// gameState and rebuilds the index lists.
        /// </summary>
        public void OnAfterDeserialize()
        {
            foreach (Generator generator in _generatorStorage) {
                GeneratorSpec spec = FindGeneratorSpec(generator.specId);
                // A UnityEngine.Object converts to false when null, so unmatched ids are skipped.
                if (spec) {
                    generator.spec = spec;
                    generators[spec] = generator;
                }
            }
            foreach (Level level in _levelStorage) {
                LevelSpec spec = FindLevelSpec(level.specId);
                if (spec) {
                    level.spec = spec;
                    levels[spec] = level;
                }
            }
            foreach (Multiplier multiplier in _multiplierStorage) {
                MultiplierSpec spec = FindMultiplierSpec(multiplier.specId);
                if (spec) {
                    multiplier.spec = spec;
                    multipliers[spec] = multiplier;
                }
            }
            foreach (LogEvent log in _logEventStorage)
            {
                LogEventSpec spec = FindLogEventSpec(log.specId);
                if (spec)
                {
                    log.spec = spec;
                    logEvents[spec] = log;
                }
            }
            foreach (Booster booster in _boosterStorage)
            {
                BoosterSpec spec = FindBoosterSpec(booster.specId);
                if(spec)
                {
                    booster.spec = spec;
                    boosters[spec] = booster;
                }
            }

            // Null when the saved id matches no configured level.
            currentLevelSpec = FindLevelSpec(_currentLevelSpecId);
            Initialize();
        }

        /// <summary>
        /// Linear search returning the first spec with this id, or null when none matches; the
        /// other finders below work the same way on their arrays.
        /// </summary>
        GeneratorSpec FindGeneratorSpec(string id) {
            GeneratorSpec[] specs = config.generators;
            for (int i = 0; i < specs.Length; i++) {
                if (specs[i].id == id) {
                    return specs[i];
                }
            }
            return null;
        }
        LevelSpec FindLevelSpec(string id) {
            LevelSpec[] specs = config.levels;
            for (int i = 0; i < specs.Length; i++) {
                if (specs[i].id == id)
                {
                    return specs[i];
                }
            }
            return null;
        }
        MultiplierSpec FindMultiplierSpec(string id) {
            MultiplierSpec[] specs = config.multipliers;
            for (int i = 0; i < specs.Length; i++) {
                if (specs[i].id == id)
                {
                    return specs[i];
                }
            }
            return null;
        }
        LogEventSpec FindLogEventSpec(string id) {
            LogEventSpec[] specs = config.logEvents;
            for (int i = 0; i < specs.Length; i++) {
                if (specs[i].id == id)
                {
                    return specs[i];
                }
            }
            return null;
        }
        BoosterSpec FindBoosterSpec(string id) {
            BoosterSpec[] specs = config.boosters;
            for (int i = 0; i < specs.Length; i++) {
                if (specs[i].id == id)
                {
                    return specs[i];
                }
            }
            return null;
        }
    }
}
