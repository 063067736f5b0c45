// Stand-in for the mobile-services plugin: Admob, billing, game services sign-in, local notifications,
// sharing and Google Analytics. None of these services runs here: each keeps what it was asked to do
// (initialised, shown, bought, scheduled, shared, sent) and logs it. The store answers unpaid unless a
// test sets paymentsAccepted.
using System;
using System.Collections.Generic;
using SA.Common.Models;
using SA.Common.Pattern;
using UnityEngine;

namespace SA.Common.Pattern
{
    public static class Singleton<T> where T : class, new()
    {
        static T instance;

        static Singleton()
        {
            PlayerLoop.onReset += () => instance = null;
        }

        public static T Instance => instance ??= new T();
    }
}

namespace SA.Common.Models
{
    public class UM_BillingConnectionResult
    {
        public bool isSuccess;
    }

    public class UM_InAppProduct
    {
        public string id;
    }

    public class UM_PurchaseResult
    {
        public bool isSuccess;
        public UM_InAppProduct product;
    }
}

namespace SA.Common.Util
{
    public class UM_ShareUtility
    {
        public readonly List<string> shared = new List<string>();

        public static UM_ShareUtility Service => Singleton<UM_ShareUtility>.Instance;

        public static void FacebookShare(string message, Texture2D image = null) => Share("Facebook", message, image);
        public static void TwitterShare(string status, Texture2D image = null) => Share("Twitter", status, image);
        public static void ShareMedia(string caption, string message, Texture2D image = null) => Share("native share (" + caption + ")", message, image);
        public static void WhatsappShare(string message, Texture2D image) => Share("WhatsApp", message, image);

        static void Share(string where, string message, Texture2D image)
        {
            var post = where + ": " + message + (image == null ? "" : " with a " + image.width + "x" + image.height + " image");
            Service.shared.Add(post);
            Debug.Log("Shared on " + post);
        }
    }
}

namespace SA.Analytics.Google
{
    public static class Manager
    {
        public static Client Client => Singleton<Client>.Instance;
        public static void SetTrackingId(string id) => Client.trackingId = id;

        public static void StartTracking()
        {
            Client.tracking = true;
            Debug.Log("Analytics: tracking " + Client.trackingId);
        }
    }

    public class Client
    {
        public string trackingId;
        public bool tracking;
        public readonly List<string> hits = new List<string>();

        public void SendScreenHit(string screenName) => Send("screen " + screenName);
        public void SendEventHit(string category, string action, string label, int value, bool nonInteraction) =>
            Send("event " + category + "/" + action + "/" + label + " = " + value);

        void Send(string hit)
        {
            if (!tracking)
                return;
            hits.Add(trackingId + ": " + hit);
            Debug.Log("Analytics: " + trackingId + ": " + hit);
        }
    }
}

public class GoogleMobileAdSettings
{
    public string Android_BannersUnitId, Android_InterstisialsUnitId, Android_RewardedVideoAdUnitId;
    public string IOS_BannersUnitId, IOS_InterstisialsUnitId, IOS_RewardedVideoAdUnitId;
    public string WP8_BannersUnitId, WP8_InterstisialsUnitId, WP8_RewardedVideoAdUnitId;

    public static GoogleMobileAdSettings Instance => Singleton<GoogleMobileAdSettings>.Instance;
}

public enum GADBannerSize { SMART_BANNER }

// The device is an Android one, so the ads shown name the Android unit ids.
public class UM_AdManager
{
    public bool initialized, interstitialStarted, interstitialLoaded, rewardedVideoLoaded;
    public readonly List<bool> bannersVisible = new List<bool>();
    public readonly List<string> shown = new List<string>();

    public static UM_AdManager Service => Singleton<UM_AdManager>.Instance;
    static GoogleMobileAdSettings settings => GoogleMobileAdSettings.Instance;

    public static void ResetActions() => Debug.Log("Admob: ad actions cleared");

    public static void Init()
    {
        Service.initialized = true;
        Debug.Log("Admob: initialised");
    }

    public static void StartInterstitialAd() => Service.interstitialStarted = Service.initialized;
    public static void LoadInterstitialAd() => Service.interstitialLoaded = Service.interstitialStarted;
    public static void ShowInterstitialAd() => Show(ref Service.interstitialLoaded, "interstitial " + settings.Android_InterstisialsUnitId);
    public static void LoadRewardedVideoAd() => Service.rewardedVideoLoaded = Service.initialized;
    public static void ShowRewardedVideoAd() => Show(ref Service.rewardedVideoLoaded, "rewarded video " + settings.Android_RewardedVideoAdUnitId);

    public static int CreateAdBanner(TextAnchor anchor, GADBannerSize size)
    {
        Service.bannersVisible.Add(false);
        Debug.Log("Admob: banner " + settings.Android_BannersUnitId + " created at " + anchor);
        return Service.bannersVisible.Count;
    }

    public static void ShowBanner(int id) => SetBanner(id, true);
    public static void HideBanner(int id) => SetBanner(id, false);

    static void SetBanner(int id, bool visible)
    {
        if (id < 1 || id > Service.bannersVisible.Count)
            return;
        Service.bannersVisible[id - 1] = visible;
        Debug.Log("Admob: banner " + settings.Android_BannersUnitId + (visible ? " shown" : " hidden"));
    }

    static void Show(ref bool loaded, string ad)
    {
        if (loaded)
            Service.shown.Add(ad);
        Debug.Log("Admob: " + ad + (loaded ? " shown" : " not loaded"));
        loaded = false;
    }
}

public class UM_InAppPurchaseManager
{
    public bool IsConnected;
    public bool paymentsAccepted;
    public readonly List<string> purchased = new List<string>();
    public event Action<UM_BillingConnectionResult> OnBillingConnectFinishedAction;
    public event Action<UM_PurchaseResult> OnPurchaseFinished;

    public static UM_InAppPurchaseManager Client => Singleton<UM_InAppPurchaseManager>.Instance;

    public void Connect()
    {
        IsConnected = true;
        Debug.Log("Billing: connected");
        OnBillingConnectFinishedAction?.Invoke(new UM_BillingConnectionResult { isSuccess = true });
    }

    public bool IsProductPurchased(string id) => purchased.Contains(id);

    public void Purchase(string id)
    {
        if (paymentsAccepted)
            purchased.Add(id);
        Debug.Log("Billing: " + id + (paymentsAccepted ? " paid" : " not paid"));
        OnPurchaseFinished?.Invoke(new UM_PurchaseResult { isSuccess = paymentsAccepted, product = new UM_InAppProduct { id = id } });
    }
}

public class AndroidInAppPurchaseManager
{
    public readonly AndroidInventory Inventory = new AndroidInventory();

    public static AndroidInAppPurchaseManager Instance => Singleton<AndroidInAppPurchaseManager>.Instance;
    public static AndroidInAppPurchaseManager Client => Instance;

    public void Purchase(string SKU) => UM_InAppPurchaseManager.Client.Purchase(SKU);
}

public class AndroidInventory
{
    public readonly List<GoogleProductTemplate> Products = new List<GoogleProductTemplate>();

    public GoogleProductTemplate GetProductDetails(string SKU) => Products.Find(p => p.SKU == SKU);
}

public class GoogleProductTemplate
{
    public string SKU;
    public string LocalizedPrice;
}

public enum UM_ConnectionState { DISCONNECTED, CONNECTED }

public class UM_GameServiceManager
{
    public UM_ConnectionState ConnectionSate;

    public void Connect()
    {
        ConnectionSate = UM_ConnectionState.CONNECTED;
        Debug.Log("Game services: signed in");
    }
}

public class UM_NotificationController
{
    public readonly List<string> scheduled = new List<string>();

    public void ScheduleLocalNotification(string title, string message, int seconds)
    {
        scheduled.Add(title + ": " + message + " in " + seconds + " s");
        Debug.Log("Notification scheduled: " + scheduled[scheduled.Count - 1]);
    }

    public void CancelAllLocalNotifications()
    {
        scheduled.Clear();
        Debug.Log("Notifications cancelled");
    }
}

public class AndroidNotificationManager
{
    // The id of the notification that launched the app, 0 when none did.
    public int launchNotificationId;
    public event Action<int> OnNotificationIdLoaded;

    public void LocadAppLaunchNotificationId() => OnNotificationIdLoaded?.Invoke(launchNotificationId);
}
