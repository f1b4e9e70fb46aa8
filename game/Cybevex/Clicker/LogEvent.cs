/*
 * The runtime state of one log entry. It saves specId and the unlocked flag. IsUnlocked ANDs the
 * spec's LogRules together, keeps a true result, and fires onLogEventUnlock once.
 */
using System;
using UnityEngine;

namespace Cybevex.Clicker {
    [Serializable]
    public class LogEvent {
        public delegate void OnLogEventUnlock();

        [NonSerialized] public GameState gameState;
        [NonSerialized] public LogEventSpec spec;
        /// <summary>
        /// specId is saved in place of spec, which is not serialized.
        /// </summary>
        public string specId;
        public bool unlocked;
        public OnLogEventUnlock onLogEventUnlock;

        public LogEvent(GameState gameState, LogEventSpec spec) {
            this.gameState = gameState;
            this.spec = spec;
            specId = spec.id;
        }
        public bool IsUnlocked() {
            if (this.unlocked) return true;

            var unlocked = true;
            // An empty rule list unlocks the entry on the first check.
            foreach (var rule in spec.unlockRules) {
                unlocked = unlocked && rule.Check(gameState);
            }

            this.unlocked = unlocked;

            if (this.unlocked) {
                // This must be assigned before any check can succeed.
                onLogEventUnlock();
            }
            return this.unlocked;
        }
    }
}
