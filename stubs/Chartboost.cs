// Stand-in for the Chartboost ad network: no ad network runs here. Like the real SDK it lives on a
// GameObject of its own, starts on its first frame and raises its delegates; it logs what it shows.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation();

        public override string ToString() => "Default";
    }

    public enum CBImpressionError { NoAdFound }

    public class Chartboost : MonoBehaviour
    {
        public static event Action<bool> didInitialize;
        public static event Action<CBLocation> didCacheRewardedVideo, didDisplayRewardedVideo, didCloseRewardedVideo, didDismissRewardedVideo, didClickRewardedVideo;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
        public static event Func<CBLocation, bool> shouldDisplayRewardedVideo;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;

        string appId;
        bool initialized, autoCache;
        readonly HashSet<CBLocation> interstitials = new HashSet<CBLocation>(), rewardedVideos = new HashSet<CBLocation>();
        public readonly List<string> shown = new List<string>();

        static Chartboost()
        {
            PlayerLoop.onReset += () =>
            {
                didInitialize = null;
                didCacheRewardedVideo = didDisplayRewardedVideo = didCloseRewardedVideo = didDismissRewardedVideo = didClickRewardedVideo = null;
                didFailToLoadRewardedVideo = null;
                shouldDisplayRewardedVideo = null;
                didCompleteRewardedVideo = null;
            };
        }

        public static Chartboost sdk => FindObjectOfType<Chartboost>();

        public static void Create()
        {
            if (sdk == null)
                new GameObject("Chartboost").AddComponent<Chartboost>();
        }

        public static void CreateWithAppId(string appId, string appSignature)
        {
            Create();
            sdk.appId = appId;
        }

        void Start()
        {
            initialized = !string.IsNullOrEmpty(appId);
            Debug.Log("Chartboost: " + (initialized ? "started for " + appId : "no app id"));
            didInitialize?.Invoke(initialized);
        }

        public static void setAutoCacheAds(bool autoCacheAds) => sdk.autoCache = autoCacheAds;

        public static void cacheInterstitial(CBLocation location)
        {
            if (sdk.initialized)
                sdk.interstitials.Add(location);
        }

        public static bool hasInterstitial(CBLocation location) => sdk?.interstitials.Contains(location) == true;

        public static void showInterstitial(CBLocation location)
        {
            if (!sdk.interstitials.Remove(location))
                return;
            sdk.Show("interstitial", location);
            if (sdk.autoCache)
                cacheInterstitial(location);
        }

        public static void cacheRewardedVideo(CBLocation location)
        {
            if (!sdk.initialized)
                return;
            sdk.rewardedVideos.Add(location);
            didCacheRewardedVideo?.Invoke(location);
        }

        public static bool hasRewardedVideo(CBLocation location) => sdk?.rewardedVideos.Contains(location) == true;

        public static void showRewardedVideo(CBLocation location)
        {
            if (!sdk.rewardedVideos.Contains(location))
            {
                didFailToLoadRewardedVideo?.Invoke(location, CBImpressionError.NoAdFound);
                return;
            }
            if (shouldDisplayRewardedVideo?.Invoke(location) == false)
                return;
            sdk.rewardedVideos.Remove(location);
            sdk.Show("rewarded video", location);
            didDisplayRewardedVideo?.Invoke(location);
            // The reward is the one set for the app on the network's dashboard.
            didCompleteRewardedVideo?.Invoke(location, 1);
            didCloseRewardedVideo?.Invoke(location);
            if (sdk.autoCache)
                cacheRewardedVideo(location);
        }

        public static void showMoreApps(CBLocation location) => sdk.Show("more apps", location);

        void Show(string ad, CBLocation location)
        {
            shown.Add(ad);
            Debug.Log("Chartboost: " + ad + " shown at " + location);
        }
    }
}
