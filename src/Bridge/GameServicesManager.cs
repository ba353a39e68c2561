/*
 * Forwards game-service requests (service start-up, network setup, score submission, leaderboards)
 * to the current Android activity by method name through CallNative, which does nothing when no
 * activity comes back. It also opens URLs through Unity and shows a localized service-unavailable
 * message through WindowManager. googlePlay is an inspector flag that IsGooglePlay reads back
 * unchanged.
 */
using UnityEngine;
using TeltaNix.Localization;
using TeltaNix.Utils;
using TeltaNix.Window;

namespace TeltaNix.Bridge
{
    /// <summary>
    /// Store build, leaderboard and device services, through the native side.
    /// </summary>
    public class GameServicesManager : Singleton<GameServicesManager>
    {
        /// <summary>
        /// Whether this build is for the Google Play store; purchases need it.
        /// </summary>
        public bool googlePlay;

        /// <summary>
        /// Looked up in the localization table; if the table lacks this key, GetLocalizedValue
        /// returns the key itself, so the window would show this text as it is.
        /// </summary>
        private const string SERVICE_UNAVAILABLE_KEY = "SERVICE_UNAVAILABLE";

        public void Initialize()
        {
            CallNative("initGameServices");
        }

        public bool IsGooglePlay()
        {
            return googlePlay;
        }

        public void ShowServiceUnavailable()
        {
            // The text comes from LocalizationManager and the window from WindowManager, so
            // nothing shows unless both exist.
            if (WindowManager.instance != null && LocalizationManager.instance != null)
            {
                WindowManager.instance.Initialize(LocalizationManager.instance.GetLocalizedValue(SERVICE_UNAVAILABLE_KEY));
            }
        }

        public void OpenURL(string url)
        {
            Application.OpenURL(url);
        }

        /// <summary>
        /// Opens the device's network settings.
        /// </summary>
        public void SetupNetwork()
        {
            CallNative("setupNetwork");
        }

        public void SubmitScore(int score)
        {
            CallNative("submitScore", score);
        }

        public void ShowLeaderboard()
        {
            ShowLeaderboard(0);
        }

        public void ShowLeaderboard(int index)
        {
            CallNative("showLeaderboard", index);
        }

        /// <summary>
        /// The activity is looked up again on every call, and args pass through as the Java call's
        /// arguments; SubmitScore, for example, sends its score as a single int argument.
        /// </summary>
        private void CallNative(string method, params object[] args)
        {
            AndroidJavaObject context = BridgeManager.GetActivity();
            if (context != null)
            {
                context.Call(method, args);
            }
        }
    }
}
