/*
 * Runtime state of one income generator, saved by specId and recomputed from its GeneratorSpec and
 * from the multipliers and boosters GameState indexes for it. Upgrade costs follow a geometric
 * series, and MaxBuy is its inverse. Income is paid per cycle, whose length GetRate shortens
 * through level bonuses and rate multipliers, and Generate and DoGenerate carry unfinished cycle
 * time between ticks. The auto-tapper specs are special-cased: one's income tracks total click
 * income, and the auto-tapper booster generator produces only while its booster is active.
 */
using System;
using UnityEngine;

namespace Cybevex.Clicker
{
    [Serializable]
    public class Generator
    {
        /// <summary>
        /// Both callbacks are invoked without null checks, so they must be assigned before Upgrade
        /// or IsUnlocked can fire them.
        /// </summary>
        public OnLevelBonusChanged onLevelBonusChanged;
        public OnGeneratorUnlock onGeneratorUnlock;

        public delegate void OnGeneratorUnlock();
        public delegate void OnLevelBonusChanged();

        [NonSerialized]
        public GameState gameState;
        [NonSerialized]
        public GeneratorSpec spec;

        public string specId;
        /// <summary>
        /// Copied from the spec at creation and saved, so a loaded game keeps these values rather
        /// than the spec's current ones.
        /// </summary>
        public double income;
        public double clickIncome;
        public double rate;
        public int level;
        public bool unlocked;
        public bool visible;
        public double baseCost;

        /// <summary>
        /// Time carried into the next cycle; as a private field without SerializeField, JsonUtility
        /// does not save it.
        /// </summary>
        private double timeRemainder;

        public Generator(GameState gameState, GeneratorSpec spec)
        {
            this.gameState = gameState;
            this.spec = spec;
            this.specId = spec.id;
            this.income = spec.income;
            this.clickIncome = spec.clickIncome;
            this.rate = spec.rate;
            this.level = spec.startAtLevel;
            this.baseCost = spec.baseCost;

        }

        /// <summary>
        /// Fraction of the current cycle already elapsed, e.g. 1.5 seconds of a 2-second cycle
        /// gives 0.75.
        /// </summary>
        public float progress {
            get {
                return (float) (timeRemainder / GetRate());
            }
        }

        public bool CanUpgrade(int n = 1)
        {
            double cost = UpgradeCost(n);
            // A non-positive cost is treated as not purchasable.
            return cost > 0 && gameState.currency >= cost;
        }

        public bool Upgrade(int n = 1)
        {
            if (CanUpgrade(n)) {
                gameState.Spend(UpgradeCost(n));
                // The divider is read before the level changes so that crossing a bonus step can
                // be detected; the callback also fires for any batch of 25 or more.
                double oldBonus = GetRateBonusDivider(level);
                level += n;
                if( n >= 25 || oldBonus != GetRateBonusDivider(level))
                    onLevelBonusChanged();
                return true;
            }
            return false;
        }

        /// <summary>
        /// A single int argument binds here rather than to the two-parameter overload, because C#
        /// prefers the candidate with no omitted optional parameters; this prices n levels from the
        /// current level.
        /// </summary>
        public double UpgradeCost(int n = 1)
        {
            return UpgradeCost(level, n);
        }

        /// <summary>
        /// Divider raised to the number of completed bonus steps, e.g. divider 2, step 25 and level
        /// 60 give 2^2 = 4; a result below 1 is clamped to 1.
        /// </summary>
        public double GetRateBonusDivider(int level)
        {
            if (spec.levelBonusRateDivider == 1)
                return 1;

            double rateMultiplier = Math.Pow(spec.levelBonusRateDivider,
                Mathf.Floor(level/spec.levelBonusStep));

            if (rateMultiplier < 1)
                return 1;

            return rateMultiplier;
        }

        /// <summary>
        /// Sum of a geometric series in which level k costs baseCost·c^k, e.g. baseCost 10, c 1.1,
        /// from level 0 buying 2 gives 10 + 11 = 21. Requires a coefficient other than 1.
        /// </summary>
        public double UpgradeCost(int fromLevel = 0, int n = 1)
        {
            
            return baseCost * (Math.Pow(spec.coefficient, fromLevel) - Math.Pow(spec.coefficient, n + fromLevel))
                / (1 - spec.coefficient);
        }

        /// <summary>
        /// Inverts UpgradeCost to the most whole levels currency can pay for, e.g. currency 25,
        /// baseCost 10, c 1.1 and level 0 give floor(log base 1.1 of 1.25) = 2, while currency 5
        /// gives 0. A call with no arguments binds to MaxBuy() below.
        /// </summary>
        public int MaxBuy(int currentLevel = 0, double currency = 0)
        {
            return (int)Math.Floor(Math.Log(currency * (spec.coefficient - 1) /
                (baseCost * Math.Pow(spec.coefficient, currentLevel)) + 1, spec.coefficient));
        }

        /// <summary>
        /// Seconds per cycle: spec.rate divided by the level-bonus divider and by the product of
        /// all rate multipliers, e.g. 4 / 2 / 2 = 1.
        /// </summary>
        public double GetRate()
        {
            double result = 1;
            double rateBonusDivider = GetRateBonusDivider(level);
            
            foreach (Multiplier multiplier in gameState.GetGeneratorMultipliers(spec))
            {
                result *= multiplier.GetRateMultiplier(spec);
            }
            
            return spec.rate / rateBonusDivider / result;
        }

        public double GetCPT()
        {
            return GetCPT(level);
        }

        public double GetCPT(int level)
        {
            return GetClickIncome(level);
        }

        /// <summary>
        /// Grows as level raised to the income coefficient, then is scaled by the level bonus and
        /// every click multiplier; level 0 gives 0 when the coefficient is positive.
        /// </summary>
        public double GetClickIncome(int level)
        {
            double income = clickIncome * Math.Pow(level, spec.incomeCoefficient);
            double bonus = GetLevelBonusMultiplier(level);
            double multiplier = 1;

            foreach (Multiplier mul in gameState.GetGeneratorMultipliers(spec)) {
                multiplier *= mul.GetClickIncomeMultiplier(spec);
            }

            return income * bonus * multiplier;
        }

        /// <summary>
        /// Same shape as GetClickIncome but uses the base income and the income multipliers.
        /// </summary>
        public double GetIncome(int level)
        {
            bool isAutoTapper = spec == gameState.autoTapperSpec;
            double income = 0;

            // Tiny hack to re-calculate Auto Tapper's income on the fly when click generators are upgraded
            if (isAutoTapper && level > 0) {
                income = gameState.CalculateClickIncome();
            } else {
                income = this.income * Math.Pow(level, spec.incomeCoefficient);
            }
            
            double bonus = GetLevelBonusMultiplier(level);
            double multiplier = 1;

            foreach (Multiplier mul in gameState.GetGeneratorMultipliers(spec)) {
                multiplier *= mul.GetIncomeMultiplier(spec);
            }

            return income * bonus * multiplier;
        }

        /// <summary>
        /// Unlike the rate divider this grows linearly: completed steps times the multiplier, e.g.
        /// step 25, multiplier 2 and level 60 give 4; below one full step the result is clamped to
        /// 1.
        /// </summary>
        public double GetLevelBonusMultiplier(int level)
        {
            if (spec.levelBonusIncomeMultiplier == 1)
                return 1;

            double incomeMultiplier = Mathf.Floor(level/spec.levelBonusStep) * spec.levelBonusIncomeMultiplier;
            
            if (incomeMultiplier < 1)
                return 1;
            
            return incomeMultiplier;
        }

        public double GetCPC()
        {
            return GetCPC(level);
        }

        /// <summary>
        /// Each booster's extra is applied to the running total, so boosts compound: 100 with two
        /// active ×2 time boosters becomes 200, then 400; inactive boosters add 0.
        /// </summary>
        public double GetCPC(int level)
        {
            double income = GetIncome(level);
            if (gameState.generatorBoosters.ContainsKey(spec))
            {
                foreach(Booster booster in gameState.generatorBoosters[spec])
                {
                    income += booster.DoBoost(income);
                }
            }
            return income;
        }

        public int MaxBuy()
        {
            return MaxBuy(level, gameState.currency);
        }

        public double GenerateClickIncome()
        {
            return GetClickIncome(level);
        }

        /// <summary>
        /// For the auto-tapper booster generator each affecting booster runs one pass: level is set
        /// to 1 only while that booster is active so income flows, the cycle is divided by
        /// extraClicks (rate 1 with 5 extra clicks fires every 0.2 s), time is capped to the
        /// remaining active time, and level is left at 0 afterwards.
        /// </summary>
        public double Generate(float deltaTime, bool updateState = false)
        {
            double rate = GetRate();
            if (spec == gameState.autoTapperBoosterSpec && gameState.generatorBoosters.ContainsKey(spec))
            {
                double income = 0;
                foreach(Booster booster in gameState.generatorBoosters[spec])
                {
                    double extraClicks = !booster.active ? 1 : booster.spec.extraClicks;
                    float activeTime = deltaTime > booster.activeCounter ? (float)booster.activeCounter : deltaTime;
                    level = !booster.active ? 0 : 1;
                    income += DoGenerate(rate/extraClicks, activeTime, updateState);
                    level = 0;
                }
                return income;
            }
            return DoGenerate(rate, deltaTime, updateState);
        }

        /// <summary>
        /// Without a rate, or with rate 0, income is paid continuously. Otherwise only whole cycles
        /// pay: remainder 1.5, deltaTime 3 and rate 2 give 2 cycles and leave 0.5. The remainder
        /// moves only with updateState on a generator above level 0, so previews and unbought
        /// generators keep no partial time.
        /// </summary>
        public double DoGenerate(double rate, float deltaTime, bool updateState = false)
        {
            if (!spec.useRate || rate == 0) {
                return GetIncome(level) * deltaTime;
            }

            double time = timeRemainder + deltaTime;
            if (time >= rate) {
                double cycles = Math.Floor(time / rate);
                double timeUsed = cycles * rate;
                if (updateState && level > 0) {
                    timeRemainder = time - timeUsed;
                }
                return GetIncome(level) * (timeUsed / rate);
            } else {
                if (updateState && level > 0) {
                    timeRemainder += deltaTime;
                }
                return 0;
            }
        }

        /// <summary>
        /// Latched like Booster.IsVisible: all rules must pass and an empty list passes.
        /// </summary>
        public bool IsVisible() {
            if (visible) return true;
            bool result = true;
            GeneratorRule[] rules = spec.visibilityRules;
            for (int i = 0; i < rules.Length; i++) {
                result = result && rules[i].Check(gameState);
            }
            visible = result;
            return visible;
        }

        /// <summary>
        /// The callback fires only on the call that turns the flag true, since later calls return
        /// early.
        /// </summary>
        public bool IsUnlocked() {
            if (unlocked) return true;
            bool result = true;
            GeneratorRule[] rules = spec.unlockRules;
            for (int i = 0; i < rules.Length; i++) {
                result = result && rules[i].Check(gameState);
            }
            unlocked = result;
            if(result)
                onGeneratorUnlock();
            return unlocked;
        }
    }
}
