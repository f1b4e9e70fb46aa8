// Stand-ins for the services and the device that the game calls: Unity Ads (always ready; a shown
// ad reports Finished on the next frame), Unity Analytics and the Android notifications plug-in
// (both print what they are given), and the Facebook SDK (Init initializes and calls back).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isShowing;

        /// <summary>
        /// Always true here, whereas Unity Ads reports whether the placement has an ad ready.
        /// </summary>
        public static bool IsReady(string placementId) => true;

        public static void Show(string placementId, ShowOptions options)
        {
            isShowing = true;
            Debug.Log("Advertisement.Show: " + placementId);
            Engine.later.Add(() =>
            {
                isShowing = false;
                options.resultCallback?.Invoke(ShowResult.Finished);
            });
        }
    }
}

namespace UnityEngine.Analytics
{
    public static class AnalyticsEvent
    {
        static void Send(string name, params object[] values) =>
            Debug.Log($"Analytics: {name} {string.Join(" ", values.Select(v => v is IDictionary<string, object> d ? string.Join(",", d.Select(p => p.Key + "=" + p.Value)) : v))}".TrimEnd());

        public static void GameStart() => Send("GameStart");
        public static void LevelStart(string levelName) => Send("LevelStart", levelName);
        public static void LevelUp(string name, int index) => Send("LevelUp", name, index);
        public static void Custom(string customEventName, IDictionary<string, object> eventData) => Send("Custom", customEventName, eventData);
        /// <summary>
        /// The event data is dropped here, where Unity Analytics sends it with the event.
        /// </summary>
        public static void TutorialStart(string tutorialId, IDictionary<string, object> eventData) => Send("TutorialStart", tutorialId);
        public static void TutorialComplete(string tutorialId, IDictionary<string, object> eventData) => Send("TutorialComplete", tutorialId);
        public static void TutorialStep(int stepIndex, string tutorialId, IDictionary<string, object> eventData) => Send("TutorialStep", stepIndex, tutorialId);
        public static void AdOffer(bool rewarded, string network, string placementId) => Send("AdOffer", rewarded);
        public static void AdStart(bool rewarded, string network, string placementId) => Send("AdStart", rewarded);
        public static void AdComplete(bool rewarded, string network, string placementId) => Send("AdComplete", rewarded);
    }
}

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static bool IsInitialized;

        /// <summary>
        /// Calls onInitComplete at once and never onHideUnity, whereas the Facebook SDK initializes
        /// asynchronously.
        /// </summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            Debug.Log("FB.Init");
            onInitComplete();
        }

        public static void ActivateApp() => Debug.Log("FB.ActivateApp");
    }
}

namespace Assets.SimpleAndroidNotifications.Enums
{
    public enum NotificationIcon { Microtap }
}

namespace Assets.SimpleAndroidNotifications
{
    public static class NotificationManager
    {
        public static readonly List<string> scheduled = new List<string>();

        public static void SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, Enums.NotificationIcon smallIcon, bool silent)
        {
            scheduled.Add(title);
            Debug.Log($"Notification in {delay.TotalSeconds}s: {title} - {message}");
        }

        public static void CancelAll()
        {
            scheduled.Clear();
            Debug.Log("Notifications cancelled");
        }
    }
}
