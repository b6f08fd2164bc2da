// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad network here, so no placement is ever
// ready. Only a test's own call (FillForTest) makes one ready; showing it then finishes at once.
using System;
using System.Collections.Generic;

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
        static readonly List<string> ready = new List<string>();

        public static bool isSupported
        {
            get { return true; }
        }

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
        }

        /// <summary>
        /// For tests only: the placement is ready until it is shown.
        /// </summary>
        public static void FillForTest(string placementId)
        {
            ready.Add(placementId);
        }

        public static bool IsReady(string placementId)
        {
            return ready.Contains(placementId);
        }

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = ready.Remove(placementId) ? ShowResult.Finished : ShowResult.Failed;
            Console.WriteLine("video " + placementId + " " + result);
            if (options.resultCallback != null)
                options.resultCallback(result);
        }
    }
}
