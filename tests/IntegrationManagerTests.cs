/*
 * Tests for IntegrationManager, the hub that starts the analytics, ad, billing, notification,
 * sharing and game-service clients, and routes the game's ad, purchase and share requests to them.
 * Each test begins on the fresh scene that SceneTest builds and runs frames to let start-up
 * finish. It then drives the manager's public methods and reads back what each network's `Service`
 * or client recorded, the popup titles on screen, and PlayerPrefs values such as TotalCoins and
 * AddsBought. Chartboost's private delegate log is read by reflection, and its entries appear
 * newest first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ChartboostSDK;
using Heyzap;
using SA.Analytics.Google;
using SA.Common.Pattern;
using SA.Common.Util;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using Object = UnityEngine.Object;

public class IntegrationManagerTests : SceneTest
{
    /// <summary>
    /// Reads the manager's private Chartboost delegate log by reflection, so the tests can check
    /// its order and length.
    /// </summary>
    List<string> History() => (List<string>)typeof(IntegrationManager).GetField("delegateHistory", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(im);

    [Fact]
    public void StartStartsEachServiceAndKeepsOneManager()
    {
        // Two frames are needed: after only one, the Chartboost log does not yet hold
        // didInitialize.
        Frames(2);
        Assert.True(Manager.Client.tracking && UM_AdManager.Service.initialized && Advertisement.isInitialized);
        Assert.True(HZInterstitialAd.IsAvailable() && HZIncentivizedAd.IsAvailable() && UM_InAppPurchaseManager.Client.IsConnected);
        // No notification launched the app, so the billing popup is the only one.
        Assert.Equal(new[] { "Billing Initiated Success" }, Popups());
        Assert.Equal(new[] { "didInitialize: True\n" }, History());
        // A second manager added after start is gone from the world at once, and Instance still
        // returns the first one.
        var second = new GameObject("IntegrationManager").AddComponent<IntegrationManager>();
        Assert.DoesNotContain(second.gameObject, PlayerLoop.Objects);
        Assert.Same(im, IntegrationManager.Instance);
    }

    [Fact]
    public void AdmobTakesTheUnitIdsAndShowsItsAds()
    {
        Frames(1);
        var settings = GoogleMobileAdSettings.Instance;
        // The unit ids set on the manager are copied into the AdMob settings; the test samples one
        // per platform and ad kind.
        Assert.Equal(("android-banner", "ios-interstitial", "wp8-rewarded"),
            (settings.Android_BannersUnitId, settings.IOS_InterstisialsUnitId, settings.WP8_RewardedVideoAdUnitId));
        im.ShowBanner();
        Assert.True(UM_AdManager.Service.bannersVisible.Single());
        im.HideBanner();
        Assert.False(UM_AdManager.Service.bannersVisible.Single());
        // On this platform the Android unit ids are used, and each rewarded call shows its own
        // video, so there are three entries.
        im.ShowAdmobInterstetials();
        im.ShowAdmobRewardedVideo();
        im.ShowAdmobRewardedVideo();
        Assert.Equal(new[] { "interstitial android-interstitial", "rewarded video android-rewarded", "rewarded video android-rewarded" },
            UM_AdManager.Service.shown);
    }

    [Fact]
    public void BoughtRemoveAdsBlocksBannerAndInterstitials()
    {
        Frames(2);
        // The flag is set after start, so the calls below must read it when they run; every one of
        // the six shows nothing and the banner stays hidden.
        PlayerPrefs.SetInt("AddsBought", 1);
        im.ShowBanner();
        im.ShowAdmobInterstetials();
        im.ShowAdmobRewardedVideo();
        im.ShowHeyzApp_SkipableVideo_Or_Interstitial();
        im.ShowUnity_SkipableVideo();
        im.ShowChartBoost_Interstitial();
        Assert.False(UM_AdManager.Service.bannersVisible.Single());
        Assert.Empty(UM_AdManager.Service.shown);
        Assert.Equal((0, 0), (HZInterstitialAd.Service.shown, Advertisement.Service.shown));
        Assert.Empty(Chartboost.sdk.shown);
    }

    [Fact]
    public void UnityAdsRewardCoinsAndContinues()
    {
        Frames(1);
        Assert.True(im.hasUnityAds_SkippableVideo() && im.hasUnityAds_RewardedVideo());
        im.ShowUnity_SkipableVideo();
        // Two Unity Ads plays in total: the rewarded one adds 50 coins, and the store's coin label
        // shows the new total.
        im.ShowUnityAds_RewardedVideo("Coins", 50);
        Assert.Equal((2, 50, "50"), (Advertisement.Service.shown, Coins, Object.FindObjectOfType<StoreUIController>().totalCoinsText.text));
        Assert.Equal("Get your reward", Popups().Last());
        // The "Retry" reward continues the game, which removes the VideoToContinue object.
        im.ShowUnityAds_RewardedVideo("Retry", 0);
        Assert.Null(Object.FindObjectOfType<VideoToContinue>());
    }

    [Fact]
    public void UnityAdsWithoutAGameIdStartNothing()
    {
        // An empty Android game id keeps Unity Ads from starting, so no rewarded video is
        // available.
        im.UnityAds_AndroidID = "";
        Frames(1);
        Assert.False(Advertisement.isInitialized || im.hasUnityAds_RewardedVideo());
    }

    [Fact]
    public void SkippedOrFailedUnityVideosRewardNothingAndSaySo()
    {
        Frames(1);
        var canvas = im.CanvasObj;
        // With the popups' canvas unset, each popup looks it up again.
        im.CanvasObj = null;
        // The next play reports Skipped, so no coins are given and a "Video Skipped" popup
        // appears.
        Advertisement.Service.nextResult = ShowResult.Skipped;
        im.ShowUnityAds_RewardedVideo("Coins", 50);
        im.CanvasObj = null;
        Advertisement.Service.nextResult = ShowResult.Failed;
        im.ShowUnityAds_RewardedVideo("Coins", 50);
        Assert.Equal(0, Coins);
        // Skip(1) drops the billing popup from start-up.
        Assert.Equal(new[] { "Video Skipped", "Video Failed" }, Popups().Skip(1));
        // The popups find the same canvas again and store it back on the manager.
        Assert.Same(canvas, im.CanvasObj);
    }

    [Fact]
    public void HeyzapShowsInterstitialsAndRewardsItsVideos()
    {
        Frames(1);
        Assert.Equal("heyzap-publisher", HeyzapAds.Service.publisherId);
        // The first call shows the only interstitial; the second finds none, shows nothing and
        // leaves one available again, so only one is shown.
        im.ShowHeyzApp_SkipableVideo_Or_Interstitial();
        Assert.False(HZInterstitialAd.IsAvailable());
        im.ShowHeyzApp_SkipableVideo_Or_Interstitial();
        Assert.True(HZInterstitialAd.IsAvailable());
        im.ShowHeyzApp_RewardsVideo("Coins", 50);
        // Both rewarded calls play, but only the first grants coins, which leaves a total of 50.
        im.ShowHeyzApp_RewardsVideo();
        Assert.Equal((1, 2, 50), (HZInterstitialAd.Service.shown, HZIncentivizedAd.Service.shown, Coins));
        Assert.Equal("Get your reward", Popups().Last());
    }

    [Fact]
    public void IncompleteOrUnavailableHeyzapVideosSaySo()
    {
        Frames(1);
        HZIncentivizedAd.Service.viewerSkipsNext = true;
        im.ShowHeyzApp_RewardsVideo();
        // With no Heyzap video fetched, the "Video Unavailable" popup appears and Unity Ads plays
        // instead, which produces the reward popup.
        HZIncentivizedAd.Service.fetched = false;
        im.ShowHeyzApp_RewardsVideo();
        // Unavailable: Unity Ads plays instead.
        Assert.Equal(new[] { "Video incompleted", "Video Unavailable", "Get your reward" }, Popups().Skip(1));
        Assert.Equal(1, Advertisement.Service.shown);
    }

    [Fact]
    public void WaterfallsTakeTheFirstNetworkWithAnAd()
    {
        Frames(2);
        // Over these four calls each of the four networks shows exactly one interstitial;
        // Chartboost is reached only once its interstitial has been cached.
        im.SpecialAdsCalling();
        im.SpecialAdsCalling();
        im.SpecialStaticAds();
        Chartboost.cacheInterstitial(CBLocation.Default);
        im.SpecialAdsCalling();
        Assert.Equal((1, 1), (HZInterstitialAd.Service.shown, Advertisement.Service.shown));
        Assert.Equal(new[] { "interstitial android-interstitial" }, UM_AdManager.Service.shown);
        Assert.Equal(new[] { "interstitial" }, Chartboost.sdk.shown);
        // The rewarded chain goes Heyzap, then Unity Ads, then a "Video Not Available" popup;
        // Unity's count of 2 is 1 from the interstitials above plus 1 here.
        im.SpecialRewardedAds();
        HZIncentivizedAd.Service.fetched = false;
        im.SpecialRewardedAds();
        Advertisement.Service.gameId = null;
        im.SpecialRewardedAds();
        Assert.Equal((1, 2), (HZIncentivizedAd.Service.shown, Advertisement.Service.shown));
        Assert.Equal("Video Not Available", Popups().Last());
    }

    [Fact]
    public void AnalyticsSendsScreenAndEventHits()
    {
        Frames(1);
        im.UpdateAnalytics("Main Menu");
        im.UpdateAnalytics("Store", "Buy", "cp_1", 2);
        // Each hit is prefixed with the tracking id. A screen name alone sends a screen hit;
        // category, action, label and value send an event.
        Assert.Equal(new[] { "UA-0000000-1: screen Main Menu", "UA-0000000-1: event Store/Buy/cp_1 = 2" }, Manager.Client.hits);
    }

    [Fact]
    public void PaidPurchasesGrantTheirItemsOnce()
    {
        Frames(1);
        UM_InAppPurchaseManager.Client.paymentsAccepted = true;
        im.Purchase_Consumable("cp_1");
        im.Purchase_Consumable("cp_2");
        im.Purchase_Consumable("cp_3");
        im.Purchase_NonConsumable("remove_ads");
        im.TestPurchase();
        // Five purchase calls give five success popups; the consumables add up to 7000 coins, and
        // remove_ads sets AddsBought to 1.
        Assert.Equal((7000, 1), (Coins, PlayerPrefs.GetInt("AddsBought")));
        Assert.Equal(5, Popups().Count(title => title == "Purchase success"));
        Assert.Equal("$1.99", im.getLocalizePrice("cp_2"));
    }

    [Fact]
    public void PurchasesNeedBillingPaymentAndANewItem()
    {
        // Before start, billing is not connected and the purchase gives only an "Error" popup.
        im.Purchase_Consumable("cp_1");
        Frames(1);
        // Billing is connected now but payments are not accepted, so these two calls grant nothing
        // and open no popup.
        im.Purchase_Consumable("cp_1");
        im.Purchase_NonConsumable("remove_ads");
        Assert.Equal((0, 0), (Coins, PlayerPrefs.GetInt("AddsBought")));
        UM_InAppPurchaseManager.Client.paymentsAccepted = true;
        im.Purchase_NonConsumable("remove_ads");
        // Buying remove_ads a second time gives "Already purchased" and not a second success.
        im.Purchase_NonConsumable("remove_ads");
        Assert.Equal(new[] { "Error", "Billing Initiated Success", "Purchase success", "Already purchased" }, Popups());
    }

    [Fact]
    public void NotificationsAreScheduledWhilePausedAndALaunchOneShowsItsPopup()
    {
        // A launch notification id makes start-up open a popup titled "Notification ".
        Singleton<AndroidNotificationManager>.Instance.launchNotificationId = 1;
        Frames(1);
        Assert.Contains("Notification ", Popups());
        var notifications = Singleton<UM_NotificationController>.Instance.scheduled;
        // Pausing schedules two notifications, and resuming clears them all.
        im.OnApplicationPause(true);
        Assert.Equal(2, notifications.Count);
        im.OnApplicationPause(false);
        Assert.Empty(notifications);
    }

    [Fact]
    public void EachKindOfShareAndEachShareButtonShares()
    {
        Frames(1);
        var shared = UM_ShareUtility.Service.shared;
        foreach (IntegrationManager.typeOfSharing kind in Enum.GetValues(typeof(IntegrationManager.typeOfSharing)))
        {
            // Each sharing kind adds one post; screenshot posts are added at the end of the frame,
            // so the count is read after the loop.
            im.ShareType = kind;
            im.Share();
        }
        // The screenshots wait for the end of the frame.
        Assert.Equal(5, shared.Count);
        Frames(1);
        // Invokes every public method whose name starts with Share_, which is how the share
        // buttons call the manager.
        foreach (var button in typeof(IntegrationManager).GetMethods().Where(m => m.Name.StartsWith("Share_")))
            button.Invoke(im, null);
        Frames(1);
        // Sixteen posts with eight distinct texts: six end with a 1280x720 image and four with a
        // 512x512 image.
        Assert.Equal((16, 8), (shared.Count, shared.Distinct().Count()));
        Assert.Equal((6, 4), (shared.Count(post => post.EndsWith("1280x720 image")), shared.Count(post => post.EndsWith("512x512 image"))));
    }

    [Fact]
    public void ChartboostShowsItsAdsAndLogsEachDelegate()
    {
        Frames(2);
        im.ShowChartBoost_Interstitial();
        im.ShowChartBoost_RewardedVideo();
        im.ShowMoreGames();
        // Each Chartboost call shows its own ad kind, in the order called.
        Assert.Equal(new[] { "interstitial", "rewarded video", "more apps" }, Chartboost.sdk.shown);
        // The log is newest first: didInitialize sits at the end, and a rewarded video closes with
        // a re-cache at the front.
        Assert.Equal(new[] { "didCacheRewardedVideo: Default\n", "didCloseRewardedVideo: Default\n",
            "didCompleteRewardedVideo: reward 1 at location Default\n", "didDisplayRewardedVideo: Default\n",
            "shouldDisplayRewardedVideo @Default : True\n", "didCacheRewardedVideo: Default\n", "didInitialize: True\n" }, History());
    }

    [Fact]
    public void ChartboostLogsAFailedLoadAndKeepsTheLastTwenty()
    {
        Frames(1);
        im.ShowChartBoost_RewardedVideo();
        // After one frame Chartboost has no rewarded video yet, so the show attempt only logs a
        // failed load.
        Assert.Equal("didFailToLoadRewardedVideo: NoAdFound at location Default\n", History().Single());
        Frames(1);
        for (int i = 0; i < 4; i++)
            im.ShowChartBoost_RewardedVideo();
        // Four shows add more than twenty entries, but the log keeps twenty; the newest, a
        // re-cache, is at index 0.
        Assert.Equal(20, History().Count);
        Assert.Equal("didCacheRewardedVideo: Default\n", History()[0]);
    }

    [Fact]
    public void GameServicesSignInAtStart()
    {
        Frames(1);
        // One frame of start-up is enough for game services to sign in.
        Assert.Equal(UM_ConnectionState.CONNECTED, Singleton<UM_GameServiceManager>.Instance.ConnectionSate);
    }
}
