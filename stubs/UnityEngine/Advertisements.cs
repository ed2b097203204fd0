// Stand-in for Unity Ads (UnityEngine.Advertisements): initialized by a non-empty game id, an ad is
// ready one second of game time later, and showing it plays it to the end at once.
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
        static double initializedAt = -1;

        public static bool isSupported { get { return true; } }
        public static bool isInitialized { get { return initializedAt >= 0; } }

        public static void Initialize(string gameId)
        {
            if (!string.IsNullOrEmpty(gameId)) initializedAt = Engine.time;
        }

        public static bool IsReady(string placementId)
        {
            return isInitialized && Engine.time >= initializedAt + 1 - 1e-6;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Unity Ads played " + placementId);
            options.resultCallback(ShowResult.Finished);
        }
    }
}
