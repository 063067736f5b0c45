// Stand-in for the Heyzap ad network: no ad network runs here. An ad is available once the SDK is
// started and the ad fetched; showing it uses it up until the next fetch. It logs what it does.
using SA.Common.Pattern;
using UnityEngine;

namespace Heyzap
{
    public class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;
        public string publisherId;

        public static HeyzapAds Service => Singleton<HeyzapAds>.Instance;

        public static void Start(string publisherId, int options)
        {
            Service.publisherId = publisherId;
            Debug.Log("Heyzap: started for " + publisherId);
        }
    }

    public class HZAd<T> where T : HZAd<T>, new()
    {
        public bool fetched;
        public int shown;

        public static T Service => Singleton<T>.Instance;

        public static void Fetch()
        {
            Service.fetched = HeyzapAds.Service.publisherId != null;
            Debug.Log("Heyzap: " + typeof(T).Name + (Service.fetched ? " fetched" : " not fetched: the SDK is not started"));
        }

        public static bool IsAvailable() => Service.fetched;

        protected static bool Use()
        {
            if (!Service.fetched)
                return false;
            Service.fetched = false;
            Service.shown++;
            Debug.Log("Heyzap: " + typeof(T).Name + " shown");
            return true;
        }
    }

    public class HZInterstitialAd : HZAd<HZInterstitialAd>
    {
        public static void Show() => Use();
    }

    public class HZIncentivizedAd : HZAd<HZIncentivizedAd>
    {
        public delegate void AdDisplayListener(string state, string tag);

        public AdDisplayListener listener;
        public bool viewerSkipsNext;

        public static void SetDisplayListener(AdDisplayListener listener) => Service.listener = listener;

        public static void Show()
        {
            if (!Use())
                return;
            var listener = Service.listener;
            listener?.Invoke("show", "default");
            listener?.Invoke(Service.viewerSkipsNext ? "incentivized_result_incomplete" : "incentivized_result_complete", "default");
            listener?.Invoke("hide", "default");
            Service.viewerSkipsNext = false;
        }
    }
}
