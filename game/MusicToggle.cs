/*
 * Keeps a UI Toggle in step with the music setting in GameSettings. It reads the setting on Start
 * and writes it back whenever onToggleChange runs.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Cybevex.Clicker;

public class MusicToggle : MonoBehaviour {
    
    public Toggle toggle;

    void Start () {
		toggle.isOn = GameSettings.instance.GetMusic();
    }

    public void onToggleChange() {
		GameSettings.instance.SetMusic(toggle.isOn);
    }
}
