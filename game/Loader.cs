/*
 * Waits for the Facebook SDK to initialise before loading the "Main" scene in the background with
 * activation held back. Update copies load progress to the first Slider found. At 0.9 the bar is
 * filled and two frames later the scene may activate. OnHideUnity pauses game time while the SDK
 * hides the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Facebook.Unity;

public class Loader : MonoBehaviour
{
  private Slider progress;
  private AsyncOperation mainSceneAsync;
  bool loading;

  void Awake()
  {
    InitFacebook();
  }

  void StartLoad() {
    loading = true;
    progress = (Slider) FindObjectOfType(typeof(Slider));
    mainSceneAsync = SceneManager.LoadSceneAsync("Main");
    mainSceneAsync.allowSceneActivation = false;
  }

  void Update() {
    if(loading) {
      progress.value = mainSceneAsync.progress;
      // With activation disallowed, Unity's progress stops at 0.9, so this marks the load as
      // ready.
      if(mainSceneAsync.progress >= 0.9f) {
        StartCoroutine(StartGame());
      }
    }
  }

  IEnumerator StartGame() {
    // Cleared first so Update does not start the coroutine again on later frames.
    loading = false;
    progress.value = 1.0f;
    // Two frame waits let the full bar be drawn before the scene switches.
    yield return new WaitForEndOfFrame();
    yield return new WaitForEndOfFrame();
    mainSceneAsync.allowSceneActivation = true;
  }

  private void InitCallback ()
  {
       if (FB.IsInitialized) {
           FB.ActivateApp();
       } else {
           Debug.LogError("Failed to Initialize the Facebook SDK");
       }
      // Loading continues even when initialisation failed.
      StartLoad();
   }

   private void OnHideUnity (bool isGameShown)
   {
       Time.timeScale = isGameShown ? 1 : 0;
   }

  private void InitFacebook() {
       if (!FB.IsInitialized) {
           // Initialize the Facebook SDK
           FB.Init(InitCallback, OnHideUnity);
       } else {
           // Already initialized, signal an app activation App Event
           FB.ActivateApp();
           StartLoad();
       }
   }
}
