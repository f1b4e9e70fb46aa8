/*
 * A designer asset for one generator: its display data, base income, click income, rate, cost
 * growth, level-bonus settings, and the rule lists that control when it shows and unlocks.
 */
using UnityEngine;

namespace Cybevex.Clicker {
    [CreateAssetMenu(menuName = "Clicker/Generator")]
    public class GeneratorSpec : ScriptableObject {
        public string id;
        public Sprite icon;
        public Color panelColor;
        /// <summary>
        /// The new keyword hides UnityEngine.Object.name, so this is a separate display string, not
        /// the asset's name.
        /// </summary>
        public new string name;
        public double income = 0;
        public double clickIncome = 0;
        public double rate = 0;
        public double baseCost = 0;
        public double coefficient = 0;
        public int startAtLevel = 0;
        public double incomeCoefficient = 1;
        public int levelBonusStep = 25;
        public double levelBonusIncomeMultiplier = 1;
        public double levelBonusRateDivider = 2;
        public bool useRate = true;
        /// <summary>
        /// These are GeneratorRule conditions checked against GameState.
        /// </summary>
        public GeneratorRule[] visibilityRules;
        public GeneratorRule[] unlockRules;
        public string unlockMessage;
    }
}
