/*
 * Callbacks a listener implements to hear of ad dismissals and rewarded-video rewards.
 */
namespace TeltaNix.Bridge
{
    public interface AdsResponse
    {
        void OnInterstitialAdDismissed();
        void OnRewardedVideoAdDismissed();
        void OnRewardedVideoAdDidRewardUser();
    }
}
