/*
 * Adapts the Heyzap manager to the ad waterfall step interface, turning its callback enums into
 * the step's failure and completion delegates. The manager is looked up through Manager.Get on
 * every property access rather than being stored. The Mode chosen at construction decides whether
 * a rewarded request is served by a rewarded video or by an interstitial. Callback values that no
 * branch checks are ignored, so the caller hears nothing for them.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Managers;

namespace Common.Waterfall
{
public class HeyzappAdWaterfallStep : IAdWaterfallStep
{
    public enum Mode
    {
        DEFAULT,
        SHOW_INTERSTITIALS_INSTEAD_OF_REWARDED,
    }

    /// <summary>
    /// Fixed for the lifetime of the step, and read only by ShowRewardedAd.
    /// </summary>
    private Mode mode;

    public HeyzappAdWaterfallStep(Mode mode = Mode.DEFAULT)
    {
        this.mode = mode;
    }

    private HeyzapManagerV2 heyzapManager
    {
        get
        {
            return Manager.Get<HeyzapManagerV2>();
        }
    }

    public void ShowInterstitialAd(string adTag, OnShowAdFailed onShowAdFailed)
    {
        heyzapManager.ShowInterstitialAd(
            adTag,
            delegate(HeyzapManagerV2.InterstitialAdCallbackType callback)
            {
                if (callback == HeyzapManagerV2.InterstitialAdCallbackType.FAILED)
                {
                    onShowAdFailed();
                }
            });
    }

    public void ShowRewardedAd(string adTag, OnShowRewardedAdCompleted onShowRewardedAdCompleted, OnShowAdFailed onShowAdFailed)
    {
        // In this mode a finished interstitial counts as a fully watched video, so the caller
        // grants the reward with true, and no path reports false.
        if (mode == Mode.SHOW_INTERSTITIALS_INSTEAD_OF_REWARDED)
        {
            heyzapManager.ShowInterstitialAd(
                adTag,
                delegate(HeyzapManagerV2.InterstitialAdCallbackType callback)
                {
                    if (callback == HeyzapManagerV2.InterstitialAdCallbackType.COMPLETED)
                    {
                        onShowRewardedAdCompleted(true);
                    }
                    else if (callback == HeyzapManagerV2.InterstitialAdCallbackType.FAILED)
                    {
                        onShowAdFailed();
                    }
                });
        } else
        {
            // VIDEO_NOT_WATCHED_TILL_END reports completion with false rather than failure, so the
            // caller can tell a skipped video from an ad that never showed.
            heyzapManager.ShowRewardedAd(
                adTag,
                delegate(HeyzapManagerV2.RewardedAdCallbackType callback)
                {
                    if (callback == HeyzapManagerV2.RewardedAdCallbackType.FAILED)
                    {
                        onShowAdFailed();
                    }
                    else if (callback == HeyzapManagerV2.RewardedAdCallbackType.VIDEO_WATCHED_TILL_END)
                    {
                        onShowRewardedAdCompleted(true);
                    }
                    else if (callback == HeyzapManagerV2.RewardedAdCallbackType.VIDEO_NOT_WATCHED_TILL_END)
                    {
                        onShowRewardedAdCompleted(false);
                    }
                });
        }
    }

    /// <summary>
    /// The adTag argument is not passed on, and the banner is requested at the "top" position.
    /// </summary>
    public void ShowBanner(string adTag, OnShowAdFailed onShowAdFailed)
    {
        heyzapManager.ShowBanner(
            delegate(HeyzapManagerV2.BannerAdCallbackType callback)
            {
                if (callback == HeyzapManagerV2.BannerAdCallbackType.ERROR)
                {
                    onShowAdFailed();
                    HideBanner();
                }
            },
            "top");
    }

    public void HideBanner()
    {
        heyzapManager.HideBanner();
    }
}
}
