/*
 * A serializable condition for multiplier visibility and unlock. It passes when a chosen generator
 * or level has been bought. A spec that is not a key in GameState makes it false.
 */
using System;

namespace Cybevex.Clicker {
    [Serializable]
    public class MultiplierRule {
        public enum RuleType {
            GeneratorBought,
            LevelBought
        };

        public RuleType type;
        public GeneratorSpec genSpec;
        public LevelSpec lvlSpec;

        public bool Check(GameState gameState) {
            switch (type) {
                case RuleType.GeneratorBought:
                    return gameState.generators.ContainsKey(genSpec) && gameState.IsBought(genSpec);
                case RuleType.LevelBought:
                    return gameState.levels.ContainsKey(lvlSpec) && gameState.IsBought(lvlSpec);
                default:
                    return false;
            }
        }
    }
}
