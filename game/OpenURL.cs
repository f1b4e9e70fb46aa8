/*
 * Opens a fixed support web page through Application.OpenURL.
 */
using UnityEngine;

public class OpenURL : MonoBehaviour {
	public void OpenBrowserSupport() {
		Application.OpenURL("https://studio.example/support/");
	}
}
