/*
 * The runtime state of one purchasable level. The bought, visible and unlocked flags are saved
 * along with specId, while gameState and spec are not serialized and must be attached again.
 * Purchase checks CanBuy, spends the spec's cost, then multiplies the income of each generator
 * listed in the spec's benefits. IsVisible and IsUnlocked AND together the spec's rules and keep a
 * true result for good.
 */
using System;
using UnityEngine;

namespace Cybevex.Clicker {
    [Serializable]
    public class Level {
        public delegate void OnLevelUnlock();

        [NonSerialized] public GameState gameState;
        [NonSerialized] public LevelSpec spec;
        /// <summary>
        /// specId stands in for spec when saving, because spec itself is not serialized.
        /// </summary>
        public string specId;
        public bool purchased;
        public bool visible;
        public bool unlocked;
        /// <summary>
        /// IsUnlocked calls this without a null check, so it must be assigned before the rules can
        /// first pass.
        /// </summary>
        public OnLevelUnlock onLevelUnlock;

        public Level(GameState gameState, LevelSpec spec) {
            this.gameState = gameState;
            this.spec = spec;
            specId = spec.id;
        }

        public bool CanBuy() {
            var price = PurchaseCost();
            // A level costing 0 or less can never be bought here.
            return price > 0 && gameState.currency >= price;
        }

        /// <summary>
        /// The n argument is ignored, so the cost is always spec.cost.
        /// </summary>
        public double PurchaseCost(double n = 1) {
            return spec.cost;
        }

        public bool Purchase(double n = 1) {
            if (CanBuy()) {
                purchased = true;
                gameState.Spend(PurchaseCost(n));
                ApplyBenefits();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only incomeMultiplier is used here, applied to both income and clickIncome. For example,
        /// income 10 with a multiplier of 2 becomes 20. Each listed generator must already be in
        /// gameState.generators.
        /// </summary>
        public void ApplyBenefits() {
            foreach (var benefit in spec.benefits) {
                foreach (var genSpec in benefit.generatorSpecs) {
                    var gen = gameState.generators[genSpec];
                    gen.income *= benefit.incomeMultiplier;
                    gen.clickIncome *= benefit.incomeMultiplier;
                }
            }
        }

        public bool IsVisible() {
            // Visibility latches: once true, it stays true even if the rules stop passing.
            if (this.visible) return true;
            var visible = true;
            foreach (var rule in spec.visibilityRules) {
                // The && short-circuits, so rules after the first failing one are not checked. An
                // empty list means visible.
                visible = visible && rule.Check(gameState);
            }
            this.visible = visible;
            return this.visible;
        }

        public bool IsUnlocked() {
            // A purchased level counts as unlocked without checking any rules.
            if (purchased || this.unlocked) return true;
            var unlocked = true;
            foreach (var rule in spec.unlockRules) {
                unlocked = unlocked && rule.Check(gameState);
            }

            this.unlocked = unlocked;
            if (this.unlocked) {
                // This fires only on the call that first finds the rules met, because later calls
                // return early.
                onLevelUnlock();
            }
            return this.unlocked;
        }
    }
}
