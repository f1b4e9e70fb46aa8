/*
 * A serializable condition that unlocks log entries. The type field picks a check on a level, a
 * generator, a multiplier, currency, gems or the tutorial step. Most types are thresholds, and the
 * UpTo types are upper bounds that let an entry apply only before some progress is made.
 */
using System;

namespace Cybevex.Clicker {
    [Serializable]
    public class LogRule {
        public enum RuleType {
            LevelBought,
            LevelUnlocked,
            LevelNotBought,
            GeneratorUnlocked,
            GeneratorBought,
            GeneratorLevel,
            UpToGeneratorLevel,
            AutotapperBought,
            AutotapperLevel,
            Currency,
            UpToCurrency,
            Gems,
            TutorialState,
            UpToMultiplierLevel
        };

        public RuleType type;
        public LevelSpec spec;
        public GeneratorSpec genSpec;
        public int level;
        public MultiplierSpec mulSpec;
        public double currency;
        public double gems;
        public TutorialState tutorialState;

        public bool Check(GameState gameState) {
            switch (type) {
                case RuleType.LevelUnlocked:
                    return gameState.levels.ContainsKey(spec) && gameState.IsUnlocked(spec);
                case RuleType.UpToCurrency:
                    // This upper bound is inclusive: with a threshold of 500, currency of exactly
                    // 500 passes.
                    return gameState.currency <= currency;
                case RuleType.LevelBought:
                    return gameState.levels.ContainsKey(spec) && gameState.IsBought(spec);
                case RuleType.LevelNotBought:
                    // Like the other level rules, this is false when spec is not a key, so a
                    // missing level does not count as not bought.
                    return gameState.levels.ContainsKey(spec) && !gameState.IsBought(spec);
                case RuleType.GeneratorLevel:
                    return gameState.generators.ContainsKey(genSpec) && gameState.generators[genSpec].level >= level;
                case RuleType.UpToGeneratorLevel:
                    // This upper bound is exclusive: with level 5, a generator at level 4 passes
                    // and one at level 5 fails.
                    return gameState.generators.ContainsKey(genSpec) && gameState.generators[genSpec].level < level;
                case RuleType.GeneratorUnlocked:
                    return gameState.generators.ContainsKey(genSpec) && gameState.IsUnlocked(genSpec);
                case RuleType.Currency:
                    return gameState.currency >= currency;
                case RuleType.AutotapperBought:
                    // This reads the flag Multiplier works out when it is built: whether any of
                    // its benefits lists the autotapper generator.
                    return gameState.multipliers.ContainsKey(mulSpec) && gameState.multipliers[mulSpec].hasAutoTapper;
                case RuleType.AutotapperLevel:
                    // This indexes multipliers directly with no ContainsKey check, so mulSpec must
                    // already be a key.
                    return gameState.multipliers[mulSpec].level >= level;
                case RuleType.Gems:
                    return gameState.gems >= gems;
                case RuleType.TutorialState:
                    // This passes only while the tutorial is at exactly that step.
                    return gameState.tutorialState == tutorialState;
                case RuleType.UpToMultiplierLevel:
                    // This is an exclusive upper bound, like UpToGeneratorLevel, and mulSpec must
                    // be a key.
                    return gameState.multipliers[mulSpec].level < level;
                default:
                    return false;
            }
        }
    }
}
