/*
 * Ad provider that always reports ads as ready and only logs instead of showing one; its
 * Initialize leaves IsBeingShown untouched.
 */
using UnityEngine;

public class PCBuild : AdsProviderBase
{
    public PCBuild() : base() { }
    public override void Initialize()
    {
        return;
    }

    public override bool IsRewardedVideoAdReady()
    {
        return true;
    }

    public override bool IsVideoAdReady()
    {
        return true;
    }

    public override void ShowVideoAd()
    {
        Debug.Log("There will be shown video ad");
    }
}
