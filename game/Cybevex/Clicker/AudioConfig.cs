/*
 * A designer-edited asset holding one audio clip and one volume per sound effect, plus the mixer
 * group all of them play through. GetClip and GetVolume turn an SFX value into its clip and
 * volume. AudioManager reads both once for each SFX member when it builds its audio sources, so
 * the values must be set before that manager starts.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace Cybevex.Clicker {
    [CreateAssetMenu(menuName = "Clicker/AudioConfig")]
    public class AudioConfig : ScriptableObject {
        /// <summary>
        /// Every member needs a case in both GetClip and GetVolume. AudioManager builds one source
        /// per member, so a member without cases would get a null clip and a volume of 1.
        /// </summary>
        public enum SFX {
            Tap,
            Button,
            Gift,
            Upgrade,
            Infect,
            Tutorial,
            Mutation,
            Booster
        };
        public AudioMixerGroup sfxMixerGroup;
        public AudioClip tap;
        /// <summary>
        /// Each volume starts at 1.0, which is AudioSource's full volume. Setting a lower value
        /// here makes that effect quieter on its own source.
        /// </summary>
        public float tapVolume = 1.0f;
        public AudioClip button;
        public float buttonVolume = 1.0f;
        public AudioClip gift;
        public float giftVolume = 1.0f;
        public AudioClip upgrade;
        public float upgradeVolume = 1.0f;
        public AudioClip infect;
        public float infectVolume = 1.0f;
        public AudioClip tutorial;
        public float tutorialVolume = 1.0f;
        public AudioClip mutation;
        public float mutationVolume = 1.0f;
        public AudioClip booster;
        public float boosterVolume = 1.0f;

        public AudioClip GetClip(SFX id) {
            switch (id) {
                case SFX.Tap:
                    return tap;
                case SFX.Button:
                    return button;
                case SFX.Gift:
                    return gift;
                case SFX.Upgrade:
                    return upgrade;
                case SFX.Infect:
                    return infect;
                case SFX.Tutorial:
                    return tutorial;
                case SFX.Mutation:
                    return mutation;
                case SFX.Booster:
                    return booster;
                default:
                    // An SFX value outside the declared members, such as a cast integer, gets no
                    // clip.
                    return null;
            }
        }

        public float GetVolume(SFX id) {
            switch (id) {
                case SFX.Tap:
                    return tapVolume;
                case SFX.Button:
                    return buttonVolume;
                case SFX.Gift:
                    return giftVolume;
                case SFX.Upgrade:
                    return upgradeVolume;
                case SFX.Infect:
                    return infectVolume;
                case SFX.Tutorial:
                    return tutorialVolume;
                case SFX.Mutation:
                    return mutationVolume;
                case SFX.Booster:
                    return boosterVolume;
                default:
                    // The fallback of 1.0 matches the default of each volume field.
                    return 1.0f;
            }
        }
    }
}
