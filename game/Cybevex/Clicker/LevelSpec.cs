/*
 * A designer asset for one purchasable level. Level reads cost, the two LevelRule lists and the
 * benefits; it also carries display data, an environment prefab and lighting settings.
 */
using UnityEngine;

namespace Cybevex.Clicker {
    [CreateAssetMenu(menuName = "Clicker/Level")]
    public class LevelSpec : ScriptableObject {
        public Sprite icon;
        public string id;
        public Color panelColor;
        public new string name;
        public double cost;
        public GameObject environment;
        public LightingSpec lightingSpec;
        public LevelRule[] visibilityRules;
        public LevelRule[] unlockRules;
        /// <summary>
        /// Level.ApplyBenefits reads only generatorSpecs and incomeMultiplier from each entry.
        /// </summary>
        public Benefit[] benefits;
        public string unlockMessage;
    }
}
