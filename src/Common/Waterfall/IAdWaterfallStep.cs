namespace Common.Waterfall
{
    public delegate void OnShowAdFailed();
    public delegate void OnShowRewardedAdCompleted(bool watchedTillEnd);

    /// <summary>
    /// One ad network in the waterfall; a failure lets the caller go on to the next step.
    /// </summary>
    public interface IAdWaterfallStep
    {
        void ShowInterstitialAd(string adTag, OnShowAdFailed onShowAdFailed);
        void ShowRewardedAd(string adTag, OnShowRewardedAdCompleted onShowRewardedAdCompleted, OnShowAdFailed onShowAdFailed);
        void ShowBanner(string adTag, OnShowAdFailed onShowAdFailed);
        void HideBanner();
    }
}
