// Stand-in for Unity Ads (UnityEngine.Advertisements): there is no ad network here. An ad is ready
// and is reported Finished at once; Advertisement.outcome lets a test make it not ready (null), or
// report Skipped or Failed.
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
        public static ShowResult? outcome = ShowResult.Finished;

        public static bool IsReady(string placementId)
        {
            return outcome != null;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Ad shown: " + placementId);
            options.resultCallback(outcome.Value);
        }
    }
}
