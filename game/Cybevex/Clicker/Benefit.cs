using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cybevex.Clicker {
    [Serializable]
    public class Benefit {
        public int microbeAdd = 0; // #newMicrobe; added on multiplier upgrade
        public List<GeneratorSpec> generatorSpecs; // #multiplier; these generators will receive the benefits below
        public List<BoosterSpec> boosterSpecs; // #booster; these boosters will receive the benefits below
        public double clickIncomeMultiplier = 1;
        public double incomeMultiplier = 1; // #multiplier & #autotapper
        public double rateMultiplier = 1; // #multiplier
        public double generatorCostDivider = 1.0;
        public double boosterCooldownDivider = 1; // #boost
        public double boosterDurationMultiplier = 1; // #boost
    }
}
