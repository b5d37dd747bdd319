// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no ad is fetched or shown; Show
// prints the placement and answers at once that the ad was watched to the end.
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
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("ad: " + placementId + " watched to the end");
            if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(ShowResult.Finished);
        }
    }
}
