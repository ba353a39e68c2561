using UnityEngine;
using TeltaNix.Utils;

namespace TeltaNix.Bridge
{
    /// <summary>
    /// The link to the native ad side. The native side reports through the AdsResponse callbacks
    /// sent to this object, and passes them on to the AdsResponse given with the ad.
    /// </summary>
    public class BridgeManager : Singleton<BridgeManager>, AdsResponse
    {
        private AdsResponse adsResponse;
        private bool adsDismissed = true;
        private bool videoFinished;

        public static AndroidJavaObject GetActivity()
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            return jc.GetStatic<AndroidJavaObject>("currentActivity");
        }

        public void Initialize()
        {
            AndroidJavaObject context = GetActivity();
            if (context != null)
            {
                context.Call("initAds");
            }
        }

        public void ShowBannerAd(AdsResponse adsResponse)
        {
            AndroidJavaObject context = GetActivity();
            if (context != null)
            {
                context.Call("showBannerAd");
            }
        }

        public void HideBannerAd(AdsResponse adsResponse)
        {
            AndroidJavaObject context = GetActivity();
            if (context != null)
            {
                context.Call("hideBannerAd");
            }
        }

        public bool IsRewardedVideoAdReady(AdsResponse adsResponse = null)
        {
            AndroidJavaObject context = GetActivity();
            return context != null && context.Call<bool>("isRewardedVideoAdReady");
        }

        /// <summary>
        /// True when the ad is shown; AdsDismissed then stays false until the native side reports
        /// the ad closed.
        /// </summary>
        public bool ShowInterstitialAd(AdsResponse adsResponse)
        {
            return ShowAd("showInterstitialAd", adsResponse);
        }

        public bool ShowRewardedVideoAd(AdsResponse adsResponse)
        {
            return ShowAd("showRewardedVideoAd", adsResponse);
        }

        private bool ShowAd(string method, AdsResponse adsResponse)
        {
            AndroidJavaObject context = GetActivity();
            bool shown = context != null && context.Call<bool>(method);
            this.adsResponse = adsResponse;
            adsDismissed = !shown;
            videoFinished = false;
            return shown;
        }

        public bool AdsDismissed()
        {
            return adsDismissed;
        }

        /// <summary>
        /// Whether the last rewarded video was watched to its reward.
        /// </summary>
        public bool VideoFinished()
        {
            return videoFinished;
        }

        public void OnInterstitialAdDismissed()
        {
            adsDismissed = true;
            if (adsResponse != null)
            {
                adsResponse.OnInterstitialAdDismissed();
            }
        }

        public void OnRewardedVideoAdDismissed()
        {
            adsDismissed = true;
            if (adsResponse != null)
            {
                adsResponse.OnRewardedVideoAdDismissed();
            }
        }

        public void OnRewardedVideoAdDidRewardUser()
        {
            videoFinished = true;
            if (adsResponse != null)
            {
                adsResponse.OnRewardedVideoAdDidRewardUser();
            }
        }
    }
}
