/*
 * Registers itself as the one static AudioManager. On Start it builds a child GameObject with an
 * AudioSource for every SFX member, taking the clip, volume and mixer group from config. Play then
 * finds the source for a given id and starts it. Each effect has its own source, so different
 * effects can overlap, while replaying the same effect restarts it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Cybevex.Clicker {
    public class AudioManager : MonoBehaviour {
        public static AudioManager instance;
        public AudioConfig config;
        Dictionary<AudioConfig.SFX, AudioSource> audioSources;

        void Start() {
            // If a second manager starts, its Start throws and the first manager stays registered
            // as instance.
            if (instance) {
                throw new System.Exception("There's more than one AudioManager instance!");
            } else {
                instance = this;
            }
            audioSources = new Dictionary<AudioConfig.SFX, AudioSource>();
            // Enum.GetValues gives every SFX member, so the dictionary ends up with exactly one
            // source for each one.
            foreach (AudioConfig.SFX sfx in System.Enum.GetValues(typeof(AudioConfig.SFX))) {
                GameObject child = new GameObject(sfx.ToString());
                child.transform.parent = gameObject.transform;
                AudioSource source = child.AddComponent<AudioSource>();
                source.clip = config.GetClip(sfx);
                source.volume = config.GetVolume(sfx);
                // With playOnAwake off, each source stays silent until Play is called.
                source.playOnAwake = false;
                source.outputAudioMixerGroup = config.sfxMixerGroup;
                audioSources[sfx] = source;
            }
        }

        public void Play(AudioConfig.SFX id) {
            // This needs Start to have run first, because audioSources is created there.
            audioSources[id].Play();
        }
    }
}
