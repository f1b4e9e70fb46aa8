/*
 * One condition in a booster's visibility or unlock list, tested against the game state; type
 * selects which field is compared and the other fields are ignored.
 */
using System;

namespace Cybevex.Clicker
{
    [Serializable]
    public class BoosterRule
    {
        public RuleType type;
        public LevelSpec spec;
        public GeneratorSpec genSpec;
        public int level;
        public double currency;
        public double totalEarnings;

        public enum RuleType
        {
            LevelBought,
            GeneratorLevel,
            Currency,
            TotalEarnings,
        }

        /// <summary>
        /// A level or generator missing from the maps fails the rule rather than throwing; e.g.
        /// GeneratorLevel with level 10 passes from generator level 10 upward.
        /// </summary>
        public bool Check(GameState gameState)
        {
            switch (this.type) {
                case RuleType.LevelBought:
                    return gameState.levels.ContainsKey(spec) && gameState.IsBought(spec);
                case RuleType.GeneratorLevel:
                    return gameState.generators.ContainsKey(genSpec) && gameState.generators[genSpec].level >= level;
                case RuleType.TotalEarnings:
                    return gameState.totalEarnings >= totalEarnings;
                case RuleType.Currency:
                    return gameState.currency >= currency;
            }

            return false;
        }
    }
}
