/*
 * A serializable condition checked against GameState. It decides whether a generator is visible or
 * unlocked. The type field picks which comparison runs and which of the other fields it reads; the
 * rest are ignored for that rule.
 */
using System;

namespace Cybevex.Clicker {
    [Serializable]
    public class GeneratorRule {
        public enum RuleType {
            GeneratorLevel,
            GeneratorVisible,
            GeneratorUnlocked,
            TotalEarnings,
            Currency,
            LevelBought
        };

        public RuleType type;
        public GeneratorSpec genSpec;
        public int level;
        public double totalEarnings;
        public double currency;
        public LevelSpec lvlSpec;

        /// <summary>
        /// Generator and level rules first check that the spec is a key in the state. A rule
        /// pointing at a missing spec returns false instead of indexing.
        /// </summary>
        public bool Check(GameState gameState) {
            switch (type) {
                case RuleType.GeneratorLevel:
                    return gameState.generators.ContainsKey(genSpec) && gameState.generators[genSpec].level >= level;
                case RuleType.GeneratorVisible:
                    return gameState.generators.ContainsKey(genSpec) && gameState.IsVisible(genSpec);
                case RuleType.GeneratorUnlocked:
                    return gameState.generators.ContainsKey(genSpec) && gameState.IsUnlocked(genSpec);
                case RuleType.TotalEarnings:
                    // The comparison is inclusive: with a threshold of 1000, a total of exactly
                    // 1000 passes.
                    return gameState.totalEarnings >= totalEarnings;
                case RuleType.Currency:
                    return gameState.currency >= currency;
                case RuleType.LevelBought:
                    return gameState.levels.ContainsKey(lvlSpec) && gameState.IsBought(lvlSpec);
                default:
                    // A type value outside the enum never passes.
                    return false;
            }
        }
    }
}
