using System;

public enum AdsProvider
{
    UnityAds
}

/// <summary>
/// Shared state for ad providers: the showing flag blocks a new ad while one is open.
/// </summary>
public abstract class AdsProviderBase
{
    /// <summary>
    /// Is being shown now.
    /// </summary>
    protected bool IsBeingShown;

    /// <summary>
    /// Action after a finished ad for a provider. 
    /// </summary>
    public Action FinalizeAd;

    public abstract void ShowVideoAd();

    public virtual void Initialize()
    {
        IsBeingShown = false;
    }

    /// <summary>
    /// Clears the flag, then runs and drops the pending callback; nothing happens when none is set.
    /// </summary>
    public void OnFinalizeAd()
    {
        IsBeingShown = false;
        if (FinalizeAd != null)
        {
            FinalizeAd();
            FinalizeAd = null;
        }
    }

    public abstract bool IsVideoAdReady();

    public abstract bool IsRewardedVideoAdReady();
}
