/*
 * A serializable condition used to decide level visibility and unlock. The type field picks a
 * check on another level, a generator's level or unlock, total earnings, or currency. Only the
 * fields that check reads matter.
 */
using System;

namespace Cybevex.Clicker {
    [Serializable]
    public class LevelRule {
        public enum RuleType {
            LevelVisible,
            LevelUnlocked,
            LevelBought,
            GeneratorLevel,
            GeneratorUnlocked,
            TotalEarnings,
            Currency
        };

        public RuleType type;
        public LevelSpec spec;
        public GeneratorSpec genSpec;
        public int level;
        public double totalEarnings;
        public double currency;

        /// <summary>
        /// Level rules read spec, generator rules read genSpec, and GeneratorLevel also reads
        /// level. A spec that is not a key in GameState makes the rule false.
        /// </summary>
        public bool Check(GameState gameState) {
            switch (type) {
                case RuleType.LevelVisible:
                    return gameState.levels.ContainsKey(spec) && gameState.IsVisible(spec);
                case RuleType.LevelUnlocked:
                    return gameState.levels.ContainsKey(spec) && gameState.IsUnlocked(spec);
                case RuleType.LevelBought:
                    return gameState.levels.ContainsKey(spec) && gameState.IsBought(spec);
                case RuleType.GeneratorLevel:
                    // This needs at least the given level: with level 10, a generator at level 10
                    // passes.
                    return gameState.generators.ContainsKey(genSpec) && gameState.generators[genSpec].level >= level;
                case RuleType.GeneratorUnlocked:
                    return gameState.generators.ContainsKey(genSpec) && gameState.IsUnlocked(genSpec);
                case RuleType.TotalEarnings:
                    // Threshold checks are inclusive (>=), so the exact amount passes.
                    return gameState.totalEarnings >= totalEarnings;
                case RuleType.Currency:
                    return gameState.currency >= currency;
                default:
                    return false;
            }
        }
    }
}
