/*
 * Singleton that forwards ad requests to a provider created in Initialize, which must run first
 * because the provider field is null until then.
 */
using System;
using UnityEngine;

public class AdsManager
{
    /// <summary>
    /// Singleton instance
    /// </summary>
    public static AdsManager Instance = new AdsManager();

    private AdsProviderBase AdsProvider;

    private event EventHandler FinalizeAd;

    private AdsManager() { }

    /// <summary>
    /// Should be invoked from start to set the rules and create necessary objects.
    /// </summary>
    public void Initialize(AdsProvider adsProvider)
    {
        SetAdsProvider(adsProvider);
        AdsProvider.Initialize();
    }

    public void ShowVideoAd()
    {
        AdsProvider.ShowVideoAd();
    }

    public void ShowVideoAd(Action action)
    {
        // The provider clears the action only after a finished ad; if no ad is ready, nothing is
        // shown and the action stays stored.
        AdsProvider.FinalizeAd = action;
        ShowVideoAd();
    }

    public bool IsRewardedVideoAdReady()
    {
        return AdsProvider.IsRewardedVideoAdReady();
    }

    public bool IsVideoAdReady()
    {
        return AdsProvider.IsVideoAdReady();
    }

    private void SetAdsProvider(AdsProvider adsProvider)
    {
        AdsProvider = new UnityAds();
    }
}
