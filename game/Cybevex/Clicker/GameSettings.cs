/*
 * Keeps the music and sound-effect switches in PlayerPrefs and applies them to an audio mixer,
 * muting or restoring its exposed Music and SFX levels; both default to on.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace Cybevex.Clicker
{
    public class GameSettings : MonoBehaviour
    {
        public static GameSettings instance;
        bool sfx;
        bool music;
        public AudioMixer mixer;
        float musicVolume;
        float sfxVolume;

        void Awake()
        {
            instance = this;
            sfx = PlayerPrefs.GetInt("sfx", 1) == 1;
            music = PlayerPrefs.GetInt("music", 1) == 1;
            // The mixer's current levels are kept as the volumes to restore, and they must be read
            // here, before Start can write the muted value.
            mixer.GetFloat("Music", out musicVolume);
            mixer.GetFloat("SFX", out sfxVolume);
        }

        void Start()
        {
            SetMusic(music);
            SetSFX(sfx);
        }

        public bool GetSFX() { return sfx;}
        public void SetSFX(bool sfx)
        {
            this.sfx = sfx;
            PlayerPrefs.SetInt("sfx", sfx ? 1 : 0);
            // -1000 dB is far below audible, so off mutes the group and on restores the level
            // captured in Awake.
            mixer.SetFloat("SFX", sfx ? sfxVolume : -1000);
        }
        public void ToggleSFX() { SetSFX(!sfx); }

        public bool GetMusic() { return music; }        
        public void SetMusic(bool music)
        {
            this.music = music;
            PlayerPrefs.SetInt("music", music ? 1 : 0);
            mixer.SetFloat("Music", music ? musicVolume : -1000);
        }
        public void ToggleMusic() { SetMusic(!music);} 
        
    }
}
