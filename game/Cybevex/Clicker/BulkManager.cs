/*
 * Holds the purchase quantity chosen for generator buttons.
 */
using UnityEngine;

namespace Cybevex.Clicker
{
    public class BulkManager
    {
        /// <summary>
        /// Each value is the quantity itself; Max uses -1 as a marker.
        /// </summary>
        public enum Mode
        {
            x1 = 1,
            x25 = 25,
            x100 = 100,
            Max = -1
        }
        Mode mode = Mode.x1;

        public void SetMode(Mode mode)
        {
            this.mode = mode;
        }

        public int GetAmount(Generator generator)
        {
            // Max buys as many as currency allows but reports 1 when nothing is affordable, so
            // callers always get a positive count.
            if (mode == Mode.Max) {
                int amount = generator.MaxBuy();
                return amount <= 0 ? 1 : amount;
            } else {
                return (int) mode;
            }
        }
    }
}
