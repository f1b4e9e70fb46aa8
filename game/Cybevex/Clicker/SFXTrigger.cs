/*
 * Plays the chosen sound effect through the static AudioManager instance, which must have started
 * first.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace Cybevex.Clicker {
    public class SFXTrigger : MonoBehaviour {
        public AudioConfig.SFX sfx;

        public void Play() {
            AudioManager.instance.Play(sfx);
        }
    }
}
