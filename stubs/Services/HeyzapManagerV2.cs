// Stand-in for the Heyzap ad network's manager: there is no ad network here, so each call answers at
// once with the result held in its public field (a failure unless a test sets another).
using System.Collections.Generic;

namespace Common.Managers
{
    public class HeyzapManagerV2 : Manager
    {
        public enum InterstitialAdCallbackType { FAILED, COMPLETED }
        public enum RewardedAdCallbackType { FAILED, VIDEO_WATCHED_TILL_END, VIDEO_NOT_WATCHED_TILL_END }
        public enum BannerAdCallbackType { ERROR, SHOWN }

        public delegate void InterstitialAdCallback(InterstitialAdCallbackType result);
        public delegate void RewardedAdCallback(RewardedAdCallbackType result);
        public delegate void BannerAdCallback(BannerAdCallbackType result);

        public InterstitialAdCallbackType interstitialResult = InterstitialAdCallbackType.FAILED;
        public RewardedAdCallbackType rewardedResult = RewardedAdCallbackType.FAILED;
        public BannerAdCallbackType bannerResult = BannerAdCallbackType.ERROR;

        public List<string> requestedTags = new List<string>();
        public bool bannerVisible;

        public override void Init()
        {
        }

        public void ShowInterstitialAd(string tag, InterstitialAdCallback callback)
        {
            requestedTags.Add(tag);
            callback(interstitialResult);
        }

        public void ShowRewardedAd(string tag, RewardedAdCallback callback)
        {
            requestedTags.Add(tag);
            callback(rewardedResult);
        }

        public void ShowBanner(BannerAdCallback callback, string position)
        {
            bannerVisible = bannerResult == BannerAdCallbackType.SHOWN;
            callback(bannerResult);
        }

        public void HideBanner()
        {
            bannerVisible = false;
        }
    }
}
