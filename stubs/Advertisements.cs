// Stand-in for Unity Ads: ready unless a test clears Ready; each ad ends at once with Result, Finished unless a test sets another.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static ShowResult Result = ShowResult.Finished;
        public static bool Ready = true;

        public static bool IsReady(string placementId)
        {
            return Ready;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Video ad shown: " + placementId + ", " + Result);
            options.resultCallback(Result);
        }
    }
}
