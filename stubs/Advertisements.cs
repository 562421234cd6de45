// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no ad is shown. Show prints its
// placement and reports the result at once: Finished, unless a test sets another.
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
        static bool initialized;
        public static ShowResult result = ShowResult.Finished;

        public static bool isSupported => true;

        public static void Initialize(string gameId)
        {
            initialized = true;
            Console.WriteLine("Advertisement.Initialize(" + gameId + ")");
        }

        public static bool IsReady() => initialized;

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("Advertisement.Show(" + placementId + ")");
            options.resultCallback?.Invoke(result);
        }

        internal static void Reset()
        {
            initialized = false;
            result = ShowResult.Finished;
        }
    }
}
