/*
 * Designer asset describing one booster: price, durations, multipliers, type, payment and rules.
 * Booster reads it at run time and GameState finds it again by id when loading, so id must be
 * unique among the configured boosters.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Cybevex.Clicker
{
    [CreateAssetMenu(menuName = "Clicker/Booster")]
    public class BoosterSpec : ScriptableObject
    {
        public enum BoosterType
        {
            TimeWarp,
            BoosterBoost,
            BoosterRecharge,
            TimeBooster,
        };

        public enum PaymentType
        {
            Normal,
            Gems,
            Video,
        }

        public string id;
        public string boostName;
        public string description;
        public Sprite icon;
        /// <summary>
        /// Gem price; CanActivate treats a gem booster priced 0 or less as never available.
        /// </summary>
        public double gems;
        public double incomeMultiplier;
        public double rateMultiplier;
        public double extraClicks;
        public double clickIncomeMultiplier;
        public double duration;
        public double cooldownDuration;
        public BoosterType type;
        public PaymentType paymentType;
        public BoosterRule[] visibilityRules;
        public BoosterRule[] unlockRules;
        public List<GeneratorSpec> generatorsAffected;
        public string unlockMessage; 
    }
}
