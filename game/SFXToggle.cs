/*
 * Keeps a UI Toggle in step with the sound-effects setting in GameSettings: it reads on Start and
 * writes on change.
 */
using UnityEngine;
using Cybevex.Clicker;
using UnityEngine.UI;

public class SFXToggle : MonoBehaviour {

    public Toggle toggle;

    void Start () {
		toggle.isOn = GameSettings.instance.GetSFX();
    }

    public void onToggleChange() {
		GameSettings.instance.SetSFX(toggle.isOn);
    }
}
