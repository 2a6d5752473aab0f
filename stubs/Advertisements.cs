// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service that can't run here. It is
// ready once initialised and prints a line for every video it shows; the viewer watches a rewarded
// video to the end unless a test sets viewerResult.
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
        public static bool isInitialized { get; private set; }
        public static ShowResult viewerResult = ShowResult.Finished;

        /// <summary>
        /// Forgets the start and the viewer, as a new run of the game.
        /// </summary>
        public static void Reset()
        {
            isInitialized = false;
            viewerResult = ShowResult.Finished;
        }

        public static void Initialize(string gameId)
        {
            isInitialized = true;
            Console.WriteLine("Ad: Unity Ads started, game " + gameId);
        }

        public static bool IsReady(string placementId = null)
        {
            return isInitialized;
        }

        public static void Show()
        {
            if (isInitialized)
            {
                Console.WriteLine("Ad: Unity Ads video shown");
            }
        }

        public static void Show(string zoneId, ShowOptions options)
        {
            if (isInitialized)
            {
                Console.WriteLine("Ad: Unity Ads " + zoneId + " shown, " + viewerResult);
            }
            options.resultCallback?.Invoke(isInitialized ? viewerResult : ShowResult.Failed);
        }
    }
}
