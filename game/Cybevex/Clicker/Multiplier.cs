/*
 * The runtime state of one upgradeable multiplier built from a MultiplierSpec. Upgrade checks
 * CanUpgrade, spends currency or gems depending on the spec type, and raises level. It then turns
 * on the autotapper generator the first time and applies one-time benefits to generators: extra
 * levels and a scaled base cost. The Get multiplier methods turn level and benefits into a factor
 * for each generator or booster; for autotapper multipliers the rate and income factors lag one
 * level behind. Visibility and unlock latch once their rules pass.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Cybevex.Clicker {
    // Runtime mutation properties like upgrades
    [Serializable]
    public class Multiplier {

        public delegate void OnMultiplierUnlock();

        [NonSerialized] public GameState gameState;
        [NonSerialized] public MultiplierSpec spec;
        /// <summary>
        /// specId stands in for spec when saving, because spec and gameState are not serialized.
        /// </summary>
        public string specId;
        public int level = 0;
        public bool unlocked;
        public bool visible;
        /// <summary>
        /// This is set once in the constructor, based on whether any benefit lists
        /// gameState.autoTapperSpec.
        /// </summary>
        public bool hasAutoTapper;
        public OnMultiplierUnlock onMultiplierUnlock;

        public Multiplier(GameState gameState, MultiplierSpec spec) {
            this.gameState = gameState;
            this.spec = spec;
            specId = spec.id;
            // HasAutoTapper reads both gameState and spec, so it must come after they are
            // assigned. gameState.autoTapperSpec must already be set.
            hasAutoTapper = HasAutoTapper();
        }

        // check if there is enough currency (regular/special/legendary)
        public bool CanUpgrade(int n = 1) {
            // The price covers the n levels starting from the current level, worked out by
            // MultiplierSpec.UpgradeCost.
            var price = UpgradeCost(n);
            switch (spec.type) {
                case MultiplierSpec.MultiplierType.Normal:
                    return price > 0 && gameState.currency >= price;
                case MultiplierSpec.MultiplierType.Special:
                    return price > 0 && gameState.gems >= price;
                case MultiplierSpec.MultiplierType.Legendary:
                    // Legendary multipliers always fail this check, so Upgrade never upgrades
                    // them.
                    return false;
                default:
                    return false;
            }
        }

        public bool Upgrade(int n = 1) {
            if (CanUpgrade(n)) {
                // A successful upgrade also counts as an unlock, without checking the rules.
                unlocked = true;
                // The price is taken before level increases, so it matches the amount CanUpgrade
                // checked.
                var price = UpgradeCost(n);
                switch (spec.type) {
                    case MultiplierSpec.MultiplierType.Normal:
                        gameState.Spend(price);
                        break;
                    case MultiplierSpec.MultiplierType.Special:
                        gameState.SpendGems(price);
                        break;
                    case MultiplierSpec.MultiplierType.Legendary:
                        gameState.SpendLegendary(price);
                        break;
                }
                level += n;
                // gameState.generators must contain the autotapper spec, even for multipliers
                // without an autotapper.
                var autoTapper = gameState.generators[gameState.autoTapperSpec];
                if(hasAutoTapper && autoTapper.level == 0) {
                    // Enable the first upgrade
                    autoTapper.level = 1;
                }
                // Benefits apply once per call, whatever n is. Upgrade(3) with microbeAdd 2 raises
                // each listed generator's level by 2, not 6.
                foreach (var benefit in spec.benefits) {
                    int newMicrobe = benefit.microbeAdd;
                    if (newMicrobe > 0) {
                        foreach (var genSpec in benefit.generatorSpecs) {
                            gameState.generators[genSpec].level += newMicrobe;
                        }
                    }
                    double genCostDiv = benefit.generatorCostDivider;
                    // Despite its name, generatorCostDivider multiplies baseCost, and only values
                    // below 1 apply. The effect compounds with each upgrade: 0.9 turns 100 into
                    // 90, then into 81.
                    if (genCostDiv < 1) {
                        foreach (var genSpec in benefit.generatorSpecs) {
                            gameState.generators[genSpec].baseCost *= benefit.generatorCostDivider;
                        }
                    }
                }
                return true;
            }

            return false;
        }

        public double UpgradeCost(int n = 1) {
            return spec.UpgradeCost(level, n);
        }

        /// <summary>
        /// The rateMultiplier values of all benefits listing genSpec are multiplied together and
        /// scaled by level. With a product of 2 at level 3 the result is 6; with an autotapper it
        /// is 2 × (3 − 1) = 4. At level 1 an autotapper multiplier gives 1, since its first level
        /// only turns the autotapper on.
        /// </summary>
        public double GetRateMultiplier(GeneratorSpec genSpec) {
            if (level == 0) return 1;
            double multiplier = 1;
            foreach (var benefit in spec.benefits) {
                if (benefit.generatorSpecs.Contains(genSpec)) {
                    multiplier *= benefit.rateMultiplier;
                }
            }
            if (multiplier > 1) {
                if (hasAutoTapper && level == 1) return 1;
                if (hasAutoTapper && level > 1) return multiplier * (level - 1);
                return multiplier * level;
            } else {
                // A product of 1 or less returns 1, so factors below 1 have no effect here.
                return 1;
            }
        }

        /// <summary>
        /// This works like GetRateMultiplier but uses incomeMultiplier, including the one-level lag
        /// for autotapper multipliers.
        /// </summary>
        public double GetIncomeMultiplier(GeneratorSpec genSpec) {
            if (level == 0) return 1;
            double multiplier = 1;
            foreach (var benefit in spec.benefits) {
                if (benefit.generatorSpecs.Contains(genSpec)) {
                    multiplier *= benefit.incomeMultiplier;
                }
            }
            if (multiplier > 1) {
                if (hasAutoTapper && level == 1) return 1;
                if (hasAutoTapper && level > 1) return multiplier * (level - 1);
                return multiplier * level;
            } else {
                return 1;
            }
        }

        public double GetClickIncomeMultiplier(GeneratorSpec genSpec) {
            if (level == 0) return 1;
            double multiplier = 1;
            foreach (var benefit in spec.benefits) {
                if (benefit.generatorSpecs.Contains(genSpec)) {
                    multiplier *= benefit.clickIncomeMultiplier;
                }
            }
            if (multiplier > 1) {
                // Click income grows exponentially, not linearly: a product of 2 at level 3 gives
                // 2^3 = 8. The autotapper lag does not apply here.
                return Math.Pow(multiplier, level);
            } else {
                return 1;
            }
        }

        /// <summary>
        /// The boostSpec argument is not read: the boosterCooldownDivider values of all benefits
        /// are multiplied together and then multiplied by level. A divider of 1.5 at level 2 gives
        /// 3, and a product of 1 at level 3 still gives 3.
        /// </summary>
        public double GetBoosterCooldownDivider(BoosterSpec boostSpec) {
            if (level == 0) return 1;
            double multiplier = 1;
            foreach (var benefit in spec.benefits) {              
                multiplier *= benefit.boosterCooldownDivider;                
            }
            return multiplier * level;
        }

        /// <summary>
        /// This works the same way for boosterDurationMultiplier, and again boostSpec is ignored.
        /// </summary>
        public double GetBoosterDurationMultiplier(BoosterSpec boostSpec) {
            if (level == 0) return 1;
            double multiplier = 1;
            foreach (var benefit in spec.benefits) {               
                    multiplier *= benefit.boosterDurationMultiplier;                
            }
            return multiplier * level;
        }

        /// <summary>
        /// This returns true as soon as any benefit's generator list includes
        /// gameState.autoTapperSpec.
        /// </summary>
        private bool HasAutoTapper() {
            foreach (var benefit in spec.benefits) {
                if (benefit.generatorSpecs.Contains(gameState.autoTapperSpec)) {
                    return true;
                }
            }
            return false;
        }

        public bool IsVisible() {
            // Once visible, the multiplier stays visible. An empty rule list makes it visible.
            if (this.visible) return true;
            var visible = true;
            foreach (var rule in spec.visibilityRules) {
                visible = visible && rule.Check(gameState);
            }
            this.visible = visible;
            return this.visible;
        }

        public bool IsUnlocked() {
            if (this.unlocked) return true;
            var unlocked = true;
            foreach (var rule in spec.unlockRules) {
                unlocked = unlocked && rule.Check(gameState);
            }
            this.unlocked = unlocked;
            if(unlocked) {
                // onMultiplierUnlock must be assigned before the rules can first pass. It fires
                // only once, because later calls return early.
                onMultiplierUnlock();
            }
            return unlocked;
        }
    }
}
