/*
 * Shows a rewarded Unity Ads video and reports to the caller whether it was watched to the end.
 * Show creates a handler whose constructor marks the manager as showing, starts the ad and records
 * a start metric. The handler's result callback notifies the caller, records completion, and then
 * clears the flag. IsShowing also consults the SDK's own flag.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public delegate void OnAdFinished(bool seen);

public class AdManager
{
  protected bool isShowing = false;

  public AdManager()
  {
  }

  public bool IsReady()
  {
    return Advertisement.IsReady(UnityConstants.Placement);
  }

  public bool IsShowing() {
    return this.isShowing || Advertisement.isShowing;
  }

  public void Show(OnAdFinished callback)
  {
    // Construction alone starts the ad; the handler is not stored here.
    new UnityHandler(this, callback);
  }

  class UnityConstants {
    public static string Placement = "rewardedVideo";
  }

  class UnityHandler {
    AdManager adManager;
    OnAdFinished callback;

    public UnityHandler(AdManager adManager, OnAdFinished callback) {
    this.adManager = adManager;
    this.adManager.isShowing = true;

      this.callback = callback;

      ShowOptions options = new ShowOptions();
      options.resultCallback = HandleShowResult;

      Debug.Log("AdManager.Show");
      Advertisement.Show(UnityConstants.Placement, options);
      MetricsManager.AdStart();
    }

    private void HandleShowResult(ShowResult result)
    {
      // Skipped and Failed both report false.
      bool finished = result == ShowResult.Finished;
      Debug.LogFormat("AdManager.Complete isFinished:{0}", finished);
      // Runs before isShowing is cleared, so IsShowing still returns true inside the callback.
      this.callback(finished);
      if(finished) {
        MetricsManager.AdComplete();
      }
      adManager.isShowing = false;
    }
  }

}
