/*
 * Ad provider backed by the Unity Advertisements API, with separate placement ids for plain and
 * rewarded video; IsBeingShown blocks readiness from the start of Show until the result callback.
 */
using UnityEngine.Advertisements;

public class UnityAds : AdsProviderBase
{
    private const string RewardedVideoId = "rewardedVideo";
    private const string VideoId = "video";
    public UnityAds() : base() { }

    public override void ShowVideoAd()
    {
        if (!IsVideoAdReady())
            return;

        IsBeingShown = true;
        var options = new ShowOptions { resultCallback = HandleShowResult };
        Advertisement.Show(VideoId, options);
    }

    public override bool IsRewardedVideoAdReady()
    {
        return Advertisement.IsReady(RewardedVideoId) && !IsBeingShown;
    }

    public override bool IsVideoAdReady()
    {
        return Advertisement.IsReady(VideoId) && !IsBeingShown;
    }

    /// <summary>
    /// Only a finished ad runs and clears FinalizeAd; skipped or failed results just clear
    /// IsBeingShown and leave the action stored.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        IsBeingShown = false;
        switch (result)
        {
            case ShowResult.Finished:
                OnFinalizeAd();
                break;

            case ShowResult.Skipped:
                break;

            case ShowResult.Failed:
                break;
        }
    }
}
