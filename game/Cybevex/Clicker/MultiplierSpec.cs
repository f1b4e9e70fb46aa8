/*
 * A designer asset for one multiplier. Its type picks the currency and which base cost applies,
 * and coefficient sets how the cost grows per level. Multiplier calls UpgradeCost with its current
 * level to price n levels at once.
 */
using System;
using UnityEngine;

namespace Cybevex.Clicker {
    [CreateAssetMenu(menuName = "Clicker/Multiplier")]
    public class MultiplierSpec : ScriptableObject {
        public enum MultiplierType {
            Normal,
            Special,
            Legendary
        };
        public string id;
        public MultiplierType type = MultiplierType.Normal;
        public Sprite icon;
        public Color panelColor;
        public Sprite currencyIcon;
        public new string name;
        public double baseCalorieCost;
        public double baseMutagemCost;
        public double baseLegendaryCost;
        public double coefficient;
        public MultiplierRule[] visibilityRules;
        public MultiplierRule[] unlockRules;
        public Benefit[] benefits;
        public string unlockMessage;
        public string benefitText;

        public double UpgradeCost(int fromLevel = 0, int n = 1) {
            if (type == MultiplierType.Normal) {
                // This is the sum of a geometric series, base × (c^k + … + c^(k+n−1)). With base
                // 10, c 2, k 0 and n 3, it gives 10 × (1 − 8) / (1 − 2) = 70 = 10 + 20 + 40. A
                // coefficient of 1 makes both the top and bottom zero.
                return baseCalorieCost * (Math.Pow(coefficient, fromLevel) - Math.Pow(coefficient, n + fromLevel)) / (1 - coefficient);
            } else if (type == MultiplierType.Special) {
                return baseMutagemCost * (Math.Pow(coefficient, fromLevel) - Math.Pow(coefficient, n + fromLevel)) / (1 - coefficient);
            } else if (type == MultiplierType.Legendary) {
                return baseLegendaryCost * (Math.Pow(coefficient, fromLevel) - Math.Pow(coefficient, n + fromLevel)) / (1 - coefficient);
            } else {
                // A type value outside the three declared types throws.
                throw new Exception("WTF");
            }
        }
    }
}
