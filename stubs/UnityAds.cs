// Stand-in for the Unity Ads service: no ad network runs here. It keeps what is initialised and shown,
// and logs it. A shown video plays to its end unless a test sets the next result.
using System;
using SA.Common.Pattern;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public class Advertisement
    {
        public string gameId;
        public int shown;
        public ShowResult nextResult = ShowResult.Finished;

        public static Advertisement Service => Singleton<Advertisement>.Instance;
        public static bool isSupported => true;
        public static bool isInitialized => Service.gameId != null;

        public static void Initialize(string gameId, bool testMode = false)
        {
            Service.gameId = gameId;
            Debug.Log("Unity Ads: initialised with game id " + gameId + (testMode ? " in test mode" : ""));
        }

        public static bool IsReady(string placementId = null) => isInitialized;

        public static void Show(string placementId = null, ShowOptions options = null)
        {
            var result = IsReady(placementId) ? Service.nextResult : ShowResult.Failed;
            Service.nextResult = ShowResult.Finished;
            if (result != ShowResult.Failed)
                Service.shown++;
            Debug.Log("Unity Ads: video " + (placementId ?? "default") + " " + result);
            options?.resultCallback?.Invoke(result);
        }
    }
}
