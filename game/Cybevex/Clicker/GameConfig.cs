/*
 * Designer asset listing every spec the game knows, plus UI prefabs and the special specs used by
 * the tutorial and auto-tapper. GameState reads it through its static config field: the arrays
 * seed the runtime maps and serve as lookup tables when a save is loaded, and the three tapper
 * specs are copied in the GameState constructor.
 */
using UnityEngine;

namespace Cybevex.Clicker
{
    [CreateAssetMenu(menuName = "Clicker/GameConfig")]
    public class GameConfig : ScriptableObject
    {
        public GeneratorSpec[] generators;
        public LevelSpec[] levels;
        public MultiplierSpec[] multipliers;
        /// <summary>
        /// The order of this array is the order in which boosters enter GameState's per-generator
        /// lists.
        /// </summary>
        public BoosterSpec[] boosters;
        public LogEventSpec[] logEvents;

        public GameObject generatorUI;
        public GameObject levelUI;
        public GameObject multiplierUI;
        public GameObject boosterUI;
        public GameObject logeventUI;

        public GeneratorSpec autoTapperBoosterSpec;
        public GeneratorSpec autoTapperSpec;
        public GeneratorSpec regularTapperSpec;       
        public MultiplierSpec autoTapperMultiplier;
        public MultiplierSpec mulTutorial;
        public MultiplierSpec mulSpecialTutorial;
        public BoosterSpec giftBoxBooster;

        public LevelSpec startScene;
        public GeneratorSpec poxasaurSpecTut;
        public LevelSpec mouthSpecTut;

        public GameObject tutorialArrow;
        public GameObject tutorialArrow2;
        public GameObject tutorialArrowLevel;
        public GameObject tutorialArrowMultiplier;

        public float minCollect;
        public float maxCollect;

        public string[] notificationTitles;
        public string[] notificationMessages;
    }
}
