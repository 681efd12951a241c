/*
 * Decides when an interstitial video ad is due: more than three minutes since the last reset and
 * at least two counted games are both needed, and showing an ad restarts both.
 */
using System;
using UnityEngine;

public class AdsController
{
    public static AdsController Instance = new AdsController();
    private const int MandatoryGamesCount = 2;

    private TimeSpan TimeElapsed;
    private TimeSpan TimeLimit = new TimeSpan(0, 3, 0);
    private DateTime FirstDateTime;
    private int GamesCount;

    private AdsController()
    {
        GamesCount = 1;
        FirstDateTime = DateTime.Now;
    }

    public void Initialize()
    {
        GamesCount = 1;
        FirstDateTime = DateTime.Now;
    }

    public bool IsItTimeToShowAd()
    {
        TimeElapsed = DateTime.Now.Subtract(FirstDateTime);
        // Example: after a reset GamesCount is 1; one IncreaseGamesCount call and a check four
        // minutes later return true, while a check at exactly three minutes returns false.
        return TimeSpan.Compare(TimeElapsed, TimeLimit) > 0 && GamesCount >= MandatoryGamesCount;
    }

    public void IncreaseGamesCount()
    {
        GamesCount++;
    }

    public void ShowVideoAdIfTimeToShow(Action action)
    {
        if (IsItTimeToShowAd() && AdsManager.Instance.IsVideoAdReady())
        {
            FirstDateTime = DateTime.Now;
            GamesCount = 1;
            AdsManager.Instance.ShowVideoAd(action);
        }
    }
}
