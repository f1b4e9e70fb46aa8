/*
 * A designer asset for one log entry: its name, icon and text, the rules that unlock it, and an
 * optional tutorial object marked by hasTutorial.
 */
using UnityEngine;


namespace Cybevex.Clicker {
    [CreateAssetMenu(menuName = "Clicker/Log")]
    public class LogEventSpec : ScriptableObject {
        public string id;
        public string entryName;
        public Sprite icon;
        public string text;
        public LogRule[] unlockRules;
        public GameObject tutorial;
        public bool hasTutorial;
    }
}
