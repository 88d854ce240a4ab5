// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no ad network here. An ad
// placement is ready unless the host says otherwise, and Show plays it to the end at once,
// reporting Finished through the caller's callback.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>Placements that have no ad to show; the host or a test fills it.</summary>
        public static readonly HashSet<string> notReady = new HashSet<string>();
        public static bool IsReady(string placementId) => !notReady.Contains(placementId);
        public static void Show(string placementId, ShowOptions options)
        {
            options.resultCallback(IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
