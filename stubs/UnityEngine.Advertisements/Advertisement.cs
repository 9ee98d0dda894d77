// Stand-in for Unity Ads (UnityEngine.Advertisements; no ad network here): a rewarded video is
// always ready (unless a test sets ready false) and every Show ends at once with ShowResult.Finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        // Driver hook: false makes the network have no ad to show.
        public static bool ready = true;

        public static bool IsReady(string zone) { return ready; }

        public static void Show(string zone, ShowOptions options)
        {
            Debug.Log("Unity Ads: showed " + zone + " -> Finished");
            if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
        }
    }
}
