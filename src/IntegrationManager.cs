/*
 * Starts and drives the game's ad networks, analytics, billing, local notifications, game services
 * and social sharing from a single object that persists across scenes. Awake keeps the first
 * instance and destroys later copies; Start then reads the Inspector has* flags and initializes
 * only the services that are switched on. Several show methods return early when the PlayerPrefs
 * key "AddsBought" is 1, which the "remove_ads" purchase sets. Results come back through callbacks
 * (HandleShowResult, Heyzap listener lambdas, purchase and notification handlers). These find
 * StoreManager or VideoToContinue at callback time to grant coins or a continue, and when
 * NeedPopup is true they instantiate PopUpObj under CanvasObj.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using Heyzap;
using ChartboostSDK;
using SA.Analytics.Google;
using SA.Common.Pattern;
using SA.Common.Util;
using SA.Common.Models;

public class IntegrationManager : MonoBehaviour
{
	/// <summary>
	/// Filled once in Start with FindObjectOfType; the reward callbacks below search the scene
	/// again instead of reading these fields.
	/// </summary>
	private  TopbarScore topbarscore;
    private  StoreManager ref_store;
    private VideoToContinue vd;
	/// <summary>
	/// Every popup path checks this flag, except the "nothing available" branch of
	/// SpecialRewardedAds, which always shows its popup.
	/// </summary>
	public bool NeedPopup;
	/// <summary>
	/// Parent for popups. Only the Unity Ads result handler fills it through SetParentObj when it
	/// is null; every other popup path uses it as it stands.
	/// </summary>
	public GameObject CanvasObj = null;
	/// <summary>
	/// Prefab instantiated for each popup; it must carry a GenericPopUp component, because every
	/// popup path calls setPopUp on it.
	/// </summary>
	public GameObject PopUpObj;

	protected static IntegrationManager _instance = null;
	/// <summary>
	/// Lazy lookup: the first access searches the scene, and the result is cached until Unity's
	/// overloaded null check reports the object destroyed.
	/// </summary>
	public static IntegrationManager Instance{
		get{
			if (_instance == null) 
			{ 
				_instance = FindObjectOfType(typeof (IntegrationManager)) as IntegrationManager; 
			} 

			return _instance; 
		}
	}
	#region singleton
	/// <summary>
	/// Static, so it lives for the whole app session; once set it is never cleared, even if the
	/// surviving instance is later destroyed.
	/// </summary>
	private static bool ObjCreated;
	/// <summary>
	/// The first instance survives scene loads; any copy created when a scene containing this
	/// object reloads destroys itself here.
	/// </summary>
	private void Awake()
	{
		if(!ObjCreated)
		{
			DontDestroyOnLoad(gameObject);
			ObjCreated = true;
		}
		else
		{
			Destroy(gameObject);
		}
	}
	#endregion	

	#region start
	/// <summary>
	/// Runs once on the surviving instance; each service starts only if its Inspector flag is set.
	/// </summary>
	void Start ()
	{
		vd = FindObjectOfType<VideoToContinue> ();
		topbarscore = FindObjectOfType<TopbarScore> ();
		ref_store = FindObjectOfType<StoreManager> ();
		#region global implementation
		if(hasAnalytics)
			StartGoogleAnalytics();
		
		if(hasGoogleMobileAds)
			StartAdmob ();

		if (hasUnityAds)
			StartUnityAds();

		if (hasHeyzappAds)
			StartHeyzApp ();
		
		if (hasLocalNotification)
			LoadLaunchNotification ();
		
		// The completion handler is attached before Connect, so the connect result has a listener
		// waiting for it.
		if (hasInappPurchases) {
			// We still can check status of billing with IsConnected  property, if you whant to learn current billing status
			UM_InAppPurchaseManager.Client.OnBillingConnectFinishedAction += OnConnectFinished;
			UM_InAppPurchaseManager.Client.Connect ();

		}
		// Most of these handlers only log through AddLog; shouldDisplayRewardedVideo also returns
		// the showRewardedVideo field.
		if (hasChartboostAds) {
			StartChartboost();
			Chartboost.didInitialize += didInitialize;
			Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
			Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
			Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
			Chartboost.didClickRewardedVideo += didClickRewardedVideo;
			Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
			Chartboost.shouldDisplayRewardedVideo += shouldDisplayRewardedVideo;
			Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
			Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
		}

		if (hasServices) {
			// Connect is called only when the game service is not already CONNECTED.
			if (SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ConnectionSate != UM_ConnectionState.CONNECTED) {
				SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Connect();
			}
		}

		#endregion
	}
	#endregion

	#region GoogleAdmob
	[Header("\t***Google Ads Settings***")]
	public myPlatform[] Settings;
	/// <summary>
	/// Copies each entry's three ad unit IDs into the matching platform slot of
	/// GoogleMobileAdSettings; if two entries share a platform, the later one overwrites the
	/// earlier. Then it resets, initializes, preloads ads and creates the banner.
	/// </summary>
	public void StartAdmob()
	{
		for (int i = 0; i < Settings.Length; i++) {
			if (Settings [i].PlatformType == myPlatform.typeOfPlatform.Google) {
				GoogleMobileAdSettings.Instance.Android_BannersUnitId = Settings [i].getBannerID ();
				GoogleMobileAdSettings.Instance.Android_InterstisialsUnitId = Settings [i].getInterstitialID ();
				GoogleMobileAdSettings.Instance.Android_RewardedVideoAdUnitId = Settings [i].getRewardedID ();
			} else if (Settings [i].PlatformType == myPlatform.typeOfPlatform.IOS) {
				GoogleMobileAdSettings.Instance.IOS_BannersUnitId = Settings [i].getBannerID ();
				GoogleMobileAdSettings.Instance.IOS_InterstisialsUnitId = Settings [i].getInterstitialID ();
				GoogleMobileAdSettings.Instance.IOS_RewardedVideoAdUnitId = Settings [i].getRewardedID ();
			}else if (Settings [i].PlatformType == myPlatform.typeOfPlatform.Windows) {
				GoogleMobileAdSettings.Instance.WP8_BannersUnitId = Settings [i].getBannerID ();
				GoogleMobileAdSettings.Instance.WP8_InterstisialsUnitId = Settings [i].getInterstitialID ();
				GoogleMobileAdSettings.Instance.WP8_RewardedVideoAdUnitId = Settings [i].getRewardedID ();
			}
		}
		
		// Reset and Init come before any load or create call, so the ad manager is configured with
		// the IDs written above.
		UM_AdManager.ResetActions();
		
		UM_AdManager.Init ();	
		
		UM_AdManager.StartInterstitialAd();
		
		UM_AdManager.LoadInterstitialAd();

		UM_AdManager.LoadRewardedVideoAd();
		
		// The returned banner handle is stored so that ShowBanner and HideBanner address the same
		// banner.
		banner = UM_AdManager.CreateAdBanner (TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);

	}
	/// <summary>
	/// Stays 0 until StartAdmob has run.
	/// </summary>
	int banner = 0;
	public void ShowBanner()
	{
		// GetInt returns 0 for a missing key, so ads show until the remove_ads purchase writes 1.
		if (PlayerPrefs.GetInt ("AddsBought") == 1)
			return;

		UM_AdManager.ShowBanner(banner);
	}
	public void HideBanner()
	{
		UM_AdManager.HideBanner(banner);
	}
	public void ShowAdmobInterstetials()
	{
		if (PlayerPrefs.GetInt ("AddsBought") == 1)
			return;

		UM_AdManager.ShowInterstitialAd();
		// Loading right after showing queues the next interstitial for the following call.
		UM_AdManager.LoadInterstitialAd();
	}
	public void ShowAdmobRewardedVideo()
	{
		if (PlayerPrefs.GetInt ("AddsBought") == 1)
			return;

		UM_AdManager.ShowRewardedVideoAd();
		// Preloads the next rewarded video, as the interstitial path does.
		UM_AdManager.LoadRewardedVideoAd();
	}
	#endregion GoogleAdmob

	#region Unity Ads
	[Tooltip("Please enter the Unity ID according to your plateform ~AldeVia")]
	public string UnityAds_AndroidID = string.Empty;
	public string UnityAds_iOSID = string.Empty;
	[Header("\t***Unity Ads Settings***")]
	[Space(10)]
	public bool UnityTestAds;
	/// <summary>
	/// Placement used by both rewarded readiness checks and both rewarded Show calls.
	/// </summary>
	public string UnityAds_zoneID = string.Empty;
	/// <summary>
	/// Reward amount and type saved by the two-argument rewarded show and read later in
	/// HandleShowResult; the no-argument overload leaves whatever the last two-argument call
	/// stored.
	/// </summary>
	private int _value;
	private string _reward;
	public void StartUnityAds()
	{
		string gameId = UnityAds_AndroidID;

		// Checks run in order (empty ID, unsupported platform, already initialized), so Initialize
		// runs at most once and only with a non-empty ID.
		if (string.IsNullOrEmpty(gameId)) {
			UnityEngine.Debug.LogError("Failed to initialize Unity Ads. Game ID is null or empty.");
		}
		else if (!Advertisement.isSupported) {
			UnityEngine.Debug.LogWarning("Unable to initialize Unity Ads. Platform not supported.");
		}
		else if (Advertisement.isInitialized) {
			UnityEngine.Debug.Log("Unity Ads is already initialized.");
		}
		else {
			UnityEngine.Debug.Log(string.Format("Initialize Unity Ads using Game ID {0} with Test Mode {1}.", gameId, UnityTestAds ? "enabled" : "disabled"));
			// Test mode is passed only when enabled; otherwise the one-argument overload is used.
			if (UnityTestAds)
				Advertisement.Initialize (gameId, UnityTestAds);
			else
				Advertisement.Initialize (gameId);
		}
	}

	/// <summary>
	/// Checks readiness for the default placement, not UnityAds_zoneID.
	/// </summary>
	public bool hasUnityAds_SkippableVideo()
	{
		if(Advertisement.IsReady())
			return true;
		else
			return false;
	}

	public bool hasUnityAds_RewardedVideo()
	{
		if(Advertisement.IsReady(UnityAds_zoneID))
			return true;
		else
			return false;
	}

	public void ShowUnity_SkipableVideo()
	{
		if (PlayerPrefs.GetInt ("AddsBought") == 1)
			return;

		if(Advertisement.IsReady())
			Advertisement.Show ();
	}

	/// <summary>
	/// The reward is stored only when the ad is ready; if it is not ready, nothing is shown,
	/// nothing is stored and no popup appears.
	/// </summary>
	public void ShowUnityAds_RewardedVideo(string typeOfReward,int valueOfReward)
	{
        if (Advertisement.IsReady(UnityAds_zoneID))
        {
            _value = valueOfReward;
            _reward = typeOfReward;
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult;
            Advertisement.Show(UnityAds_zoneID, options);
        }
	}
	public void ShowUnityAds_RewardedVideo()
	{
		if(Advertisement.IsReady(UnityAds_zoneID)) 
		{
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult;
            Advertisement.Show(UnityAds_zoneID, options);
		}
	}

    // set parent obj
    private void SetParentObj()
    {
        // Takes the canvas from the MainMenuUiController in the scene when no parent was assigned.
        CanvasObj = FindObjectOfType<MainMenuUiController>().canvasObj;
    }
   


    /// <summary>
    /// Only Finished grants anything. Example: ShowUnityAds_RewardedVideo("Coins", 50) that
    /// finishes calls addCoins(50) and refreshes the store text. "Retry" calls
    /// videoClickandComplete and breaks before the popup. Any other reward type goes straight to
    /// the optional popup. Skipped and Failed only show a popup.
    /// </summary>
    void HandleShowResult (ShowResult result)
    {

        switch (result) {
            case ShowResult.Finished:
                UnityEngine.Debug.Log ("Video completed. User rewarded credits.");
			// The Retry branch leaves the switch immediately, so a continue never shows the reward
			// popup.
			if ((_reward == "Retry") && (FindObjectOfType<VideoToContinue> () != null)) {
				FindObjectOfType<VideoToContinue> ().videoClickandComplete ();
				break;

			} else if ((_reward == "Coins") && (FindObjectOfType<TopbarScore> () != null) && (FindObjectOfType<StoreManager> () != null)) {
				FindObjectOfType<StoreManager> ().addCoins (_value);
				FindObjectOfType<StoreUIController> ().updateTotalCoinsText ();
				print ("Yes i m in");
			}
			if (NeedPopup) {
				GameObject MyPopup = Instantiate (PopUpObj);
				MyPopup.name = "MyPopup";
			
			// Popups need a parent canvas, so a missing CanvasObj is looked up here first.
			if (CanvasObj == null) {
				SetParentObj ();
			}
			MyPopup.transform.SetParent (CanvasObj.transform, false);

			 MyPopup.GetComponent<GenericPopUp> ().setPopUp ("Get your reward", "You have completed the video, collect your reward", "Collect", "ok");
		}
	

            break;
        case ShowResult.Skipped:
            UnityEngine.Debug.LogWarning("Video was skipped.");

			if (NeedPopup) {
				GameObject MyPopup = Instantiate (PopUpObj);
				MyPopup.name = "MyPopup";
				if (CanvasObj == null) {
					SetParentObj ();
				}
				MyPopup.transform.SetParent (CanvasObj.transform, false);
				MyPopup.GetComponent<GenericPopUp> ().setPopUp ("Video Skipped", "You have skipped the video, try again (Unity) ", "OK", "ok");
			}
            break;
        case ShowResult.Failed:
            UnityEngine.Debug.LogError ("Video failed to show.");

			if (NeedPopup) {
				GameObject MyPopup = Instantiate (PopUpObj);
				MyPopup.name = "MyPopup";
				if (CanvasObj == null) {
					SetParentObj ();
				}
				MyPopup.transform.SetParent (CanvasObj.transform, false);
				MyPopup.GetComponent<GenericPopUp> ().setPopUp ("Video Failed", "Check you internet connection (Unity)", "OK", "ok");
			}
            break;
        }
    }
    #endregion Unity Ads



    #region heyzap

    [Header("\t***Heyzapp Ads Settings***")]
    [Space(10)]
    [TextArea]
    public string HeyzappID = string.Empty;

    /// <summary>
    /// An empty ID skips both Start and the initial fetch of interstitial and incentivized ads.
    /// </summary>
    public void StartHeyzApp()
    {
        if (HeyzappID != string.Empty)
        {
            HeyzapAds.Start(HeyzappID, HeyzapAds.FLAG_NO_OPTIONS);
            HeyzappFetch();
        }
    }
    public void HeyzappFetch()
    {
        HZInterstitialAd.Fetch();
        HZIncentivizedAd.Fetch();
    }

    /// <summary>
    /// When nothing is cached, this call only fetches; a later call can show what it loaded.
    /// </summary>
    public void ShowHeyzApp_SkipableVideo_Or_Interstitial()
    {
        if (PlayerPrefs.GetInt("AddsBought") == 1)
            return;

        if (HZInterstitialAd.IsAvailable())
        {
            HZInterstitialAd.Show();
        }
        else
        {
            HZInterstitialAd.Fetch();
        }
    }
    /// <summary>
    /// The listener lambda captures both arguments, so the reward applies to this show only. "Cash"
    /// completes with no effect, "Coins" adds valueOfReward, and "Retry" triggers the continue.
    /// </summary>
    public void ShowHeyzApp_RewardsVideo(string typeOfReward,int valueOfReward)
    {
        if (HZIncentivizedAd.IsAvailable())
        {
            HZIncentivizedAd.AdDisplayListener listener = (adState, tag) =>
            {
                if (adState.Equals("incentivized_result_complete"))
                {
					if (typeOfReward.Equals("Cash"))
					{
						
					}
					else if (typeOfReward.Equals("Coins"))
					{
						if(FindObjectOfType<TopbarScore>() != null && FindObjectOfType<StoreManager>() != null){
							FindObjectOfType<StoreManager>().addCoins(valueOfReward);
							FindObjectOfType<StoreUIController>().updateTotalCoinsText();
						}
					}
					else if (typeOfReward.Equals("Retry") && FindObjectOfType<VideoToContinue> () != null)
					{
						FindObjectOfType<VideoToContinue> ().videoClickandComplete ();
						return;
					}
                }
            };
			// The listener is set before Show so the completion state reaches this call's lambda.
			HZIncentivizedAd.SetDisplayListener(listener);
			HZIncentivizedAd.Show();
        }
        else
        {
			print ("Show unity Rewarded Video Instead of heyzap");
        }
        // Fetch runs whether or not an ad was shown, so another incentivized ad is requested for
        // the next call.
        HZIncentivizedAd.Fetch();
    }
    /// <summary>
    /// Shows popups only and grants no reward; when no ad is cached it falls back to the Unity
    /// no-argument rewarded video, which reuses the last stored _reward and _value.
    /// </summary>
    public void ShowHeyzApp_RewardsVideo()
    {
        if (HZIncentivizedAd.IsAvailable())
        {
            HZIncentivizedAd.AdDisplayListener listener = (adState, tag) =>
            {
                if (adState.Equals("incentivized_result_complete"))
                {
                    if (NeedPopup)
                    {
                        GameObject MyPopup = Instantiate(PopUpObj);
                        MyPopup.name = "MyPopup";
                        // Unlike the Unity path, this lambda parents to CanvasObj without a null
                        // lookup first.
                        MyPopup.transform.SetParent(CanvasObj.transform, false);
                    	MyPopup.GetComponent<GenericPopUp>().setPopUp("Get your reward", "You have completed the video, collect your reward of (Heyzap)", "Collect", "ok");

                    }

                }
                if (adState.Equals("incentivized_result_incomplete"))
                {
                    if (NeedPopup)
                    {
                        GameObject MyPopup = Instantiate(PopUpObj);
                        MyPopup.name = "MyPopup";
                        MyPopup.transform.SetParent(CanvasObj.transform, false);
                        MyPopup.GetComponent<GenericPopUp>().setPopUp("Video incompleted", "Check you internet connection (heyzapp)", "OK", "ok");
                    }

                }

            };
            HZIncentivizedAd.SetDisplayListener(listener);
            HZIncentivizedAd.Show();
        }
        else
        {
			if (NeedPopup) {
				GameObject MyPopup = Instantiate (PopUpObj);
				MyPopup.name = "MyPopup";
				MyPopup.transform.SetParent (CanvasObj.transform, false);
				MyPopup.GetComponent<GenericPopUp> ().setPopUp ("Video Unavailable", "Check you internet connection (heyzapp)", "OK", "ok");
			}
			ShowUnityAds_RewardedVideo ();
			print("Show unity Rewarded Video Instead of heyzap");
        }
        HZIncentivizedAd.Fetch();
    }
    #endregion
    /// <summary>
    /// Read only in Start; changing them later does not start or stop a service.
    /// </summary>
    public bool hasUnityAds;
	public bool hasGoogleMobileAds;
	public bool hasHeyzappAds;
	public bool hasChartboostAds;
	public bool hasLocalNotification;
	public bool hasAnalytics;
	public bool hasInappPurchases;


    #region Defined Methods

    /// <summary>
    /// Priority is Heyzap interstitial, then Chartboost interstitial at the default location, then
    /// Unity skippable video. If none is ready, nothing is shown.
    /// </summary>
    public void SpecialAdsCalling()
    {
        if (HZInterstitialAd.IsAvailable())
            ShowHeyzApp_SkipableVideo_Or_Interstitial();

        else if (Chartboost.hasInterstitial(CBLocation.Default))
            ShowChartBoost_Interstitial();

        else if (hasUnityAds_SkippableVideo())
            ShowUnity_SkipableVideo();
        


    }
    /// <summary>
    /// Same priority as SpecialAdsCalling, but the last branch calls the AdMob interstitial without
    /// checking readiness.
    /// </summary>
    public void SpecialStaticAds()
    {
        if (HZInterstitialAd.IsAvailable())
            ShowHeyzApp_SkipableVideo_Or_Interstitial();
        else if (Chartboost.hasInterstitial(CBLocation.Default))
            ShowChartBoost_Interstitial();
        
        else 
            ShowAdmobInterstetials();
    }
    /// <summary>
    /// Priority is Heyzap, then Chartboost, then Unity rewarded. None of these branches stores a
    /// reward type, and the final popup ignores NeedPopup.
    /// </summary>
    public void SpecialRewardedAds()
    {
        if (HZIncentivizedAd.IsAvailable())
            ShowHeyzApp_RewardsVideo();

        else if (Chartboost.hasRewardedVideo(CBLocation.Default))
            ShowChartBoost_RewardedVideo();
        
        else if (hasUnityAds_RewardedVideo())
            ShowUnityAds_RewardedVideo();

         
		else
		
		{	
			GameObject MyPopup = Instantiate (PopUpObj);
			MyPopup.name = "MyPopup";
			MyPopup.transform.SetParent (CanvasObj.transform, false);
			MyPopup.GetComponent<GenericPopUp> ().setPopUp ("Video Not Available", "Please Check your Internet Connection", "OK", "ok");
		
		
		}
    }
    #endregion

    #region GoogleAnalytics
    [Header("\t***Google Analytics Settings***")]
    [Space(10)]
	[Tooltip("Please enter the Google Analytics Tracking ID ~AldeVia")]
	public string AnalyticsID = string.Empty;
	/// <summary>
	/// The tracking ID has to be set before StartTracking, so hits are sent under that ID.
	/// </summary>
	public void StartGoogleAnalytics(){
		
		
		
		Manager.SetTrackingId(AnalyticsID);
		Manager.StartTracking();
	}
	/// <summary>
	/// Update the specified screenName to send it to Google Analytics. /// for more information see https://developers.google.com/analytics/devguides/collection/android/v4/screens
	/// </summary>
	/// <param name="ScreenName">Screen name.</param>
	public void UpdateAnalytics(string ScreenName)
	{
		Manager.Client.SendScreenHit (ScreenName);
	}
	/// <summary>
	/// Updates the Analytics event according catagory, action and label /// to get values please check https://developers.google.com/analytics/devguides/collection/android/v4/events
	/// </summary>
	/// <param name="Cat">Category.</param>
	/// <param name="Act">Act.</param>
	/// <param name="Label">Label.</param>
	/// <param name="value">Value.</param>
	public void UpdateAnalytics(string Cat,string Act,string Label,int value = 1)
	{
		// value defaults to 1 when callers leave it out.
		Manager.Client.SendEventHit (Cat,Act,Label,value,false);
	}
	#endregion GoogleAnalytics

	#region InAppManager
	
	/// <summary>
	/// Only reports the billing connect result as a popup; the purchase methods check IsConnected
	/// themselves.
	/// </summary>
	private void OnConnectFinished(UM_BillingConnectionResult result) {
        if(result.isSuccess) {
			if (NeedPopup) {
				GameObject MyPopup = Instantiate (PopUpObj);
				MyPopup.name = "MyPopup";
				MyPopup.transform.SetParent (CanvasObj.transform, false);
				MyPopup.GetComponent<GenericPopUp> ().setPopUp ("Billing Initiated Success", "Successful to purchased (inapp)", "OK", "ok");
			}

        } else {
			if (NeedPopup) {
				GameObject MyPopup = Instantiate (PopUpObj);
				MyPopup.name = "MyPopup";
				MyPopup.transform.SetParent (CanvasObj.transform, false);
				MyPopup.GetComponent<GenericPopUp> ().setPopUp ("Billing Initiated Failed", "Failed to purchased (inapp)", "OK", "ok");
			}
        }
    }
	private void OnPurchaseFlowFinishedAction(UM_PurchaseResult result) {
        // Unsubscribes first, so each subscription made by a purchase call handles exactly one
        // result; failed purchases do nothing else.
        UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFlowFinishedAction;
        if (result.isSuccess)
        {
			if (NeedPopup) {
				string successMsg = string.Empty;
				GameObject MyPopup = Instantiate (PopUpObj);
				MyPopup.name = "MyPopup";
				// Product ID mapping: "cp_1" adds 1000 coins, "cp_2" 2000, "cp_3" 4000, and
				// "remove_ads" writes AddsBought = 1. Any other ID shows the popup with an empty
				// message.
				if (result.product.id == "cp_1") {
					
					if (FindObjectOfType<TopbarScore> () != null && FindObjectOfType<StoreManager> () != null) {
						FindObjectOfType<StoreManager> ().addCoins (1000);
						FindObjectOfType<StoreUIController> ().updateTotalCoinsText ();
						print ("Yes i m in");
					}
					successMsg = "You have successfully purchased 1000 Cash pack";
					
				}
				else if(result.product.id=="cp_2"){
					
					if(FindObjectOfType<TopbarScore>() != null && FindObjectOfType<StoreManager>() != null){
						FindObjectOfType<StoreManager>().addCoins(2000);
						FindObjectOfType<StoreUIController>().updateTotalCoinsText();
						print ("Yes i m in");
					}
					successMsg = "You have successfully purchased 2000 Cash pack";
					
				} 
				else if(result.product.id=="cp_3"){
					if(FindObjectOfType<TopbarScore>() != null && FindObjectOfType<StoreManager>() != null){
						FindObjectOfType<StoreManager>().addCoins(4000);
						FindObjectOfType<StoreUIController>().updateTotalCoinsText();
						print ("Yes i m in");
					}
					successMsg = "You have successfully purchased 4000 Cash pack";
					
				} else if (result.product.id == "remove_ads") {
					
					// Stored in PlayerPrefs, so ads stay off across sessions for every method that
					// checks this key.
					PlayerPrefs.SetInt ("AddsBought",1);

					successMsg = "You have successfully purchased this Item";
					
				}
				MyPopup.transform.SetParent (CanvasObj.transform, false);
				MyPopup.GetComponent<GenericPopUp> ().setPopUp ("Purchase success", successMsg, "OK", "ok");
			}
        }
    }
   
    /// <summary>
    /// Serializable shapes for Inspector configuration of consumable and non-consumable products.
    /// </summary>
    [Serializable]
    public class InAppsManager
    {
        public Consumable[] Consumable;
        public NonConsumable[] NonConsumable;
    }
    [Serializable]
    public class Consumable
    {
        public string BundleID;
        public int Cash;
        public int Coins;
    }
    [Serializable]
    public class NonConsumable
    {
        public string BundleID;
        public string PlayerPrefs;
    }
    /// <summary>
    /// Subscribes the shared result handler, then buys a fixed test product through the Android
    /// manager directly.
    /// </summary>
    public void TestPurchase()
    {
        if (UM_InAppPurchaseManager.Client.IsConnected) {
			UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
			AndroidInAppPurchaseManager.Instance.Purchase("android.test.Purchased");
        } else {
			if (NeedPopup) {
				GameObject MyPopup = Instantiate (PopUpObj);
				MyPopup.name = "MyPopup";
				MyPopup.transform.SetParent (CanvasObj.transform, false);
				string e = "Inapp manager not initiated (Inapp)";
				MyPopup.GetComponent<GenericPopUp> ().setPopUp ("Error", e, "OK", "ok");
			}
        }
    }
    public void Purchase_NonConsumable(string InAppID)
    {
       
            if (UM_InAppPurchaseManager.Client.IsConnected) {

                // Owned products are reported and not bought again; the handler is attached only
                // when a purchase actually starts, which matches its self-unsubscribe.
                if (UM_InAppPurchaseManager.Client.IsProductPurchased(InAppID))
                {
					if (NeedPopup) {
						GameObject MyPopup = Instantiate (PopUpObj);
						MyPopup.name = "MyPopup";
						MyPopup.transform.SetParent (CanvasObj.transform, false);
						string e = "You have already purchased this product: " + InAppID + " (Inapp)";
						MyPopup.GetComponent<GenericPopUp> ().setPopUp ("Already purchased", e, "OK", "ok");
					}
                }
                else
                {
					UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
					UM_InAppPurchaseManager.Client.Purchase(InAppID);
                }
            } else {
				if (NeedPopup) {
					GameObject MyPopup = Instantiate (PopUpObj);
					MyPopup.name = "MyPopup";
					MyPopup.transform.SetParent (CanvasObj.transform, false);
					string e = "Inapp manager not initiated (Inapp)";
					MyPopup.GetComponent<GenericPopUp> ().setPopUp ("Error", e, "OK", "ok");
				}
            }
    }
    /// <summary>
    /// Consumables can be bought repeatedly, so there is no ownership check before purchasing.
    /// </summary>
    public void Purchase_Consumable(string InAppID)
    {
        
        if (UM_InAppPurchaseManager.Client.IsConnected) {
			UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
		
			UM_InAppPurchaseManager.Client.Purchase(InAppID);
        } else {
			if (NeedPopup) {
				GameObject MyPopup = Instantiate (PopUpObj);
				MyPopup.name = "MyPopup";
				MyPopup.transform.SetParent (CanvasObj.transform, false);
				string e = "Inapp manager not initiated (Inapp)";
				MyPopup.GetComponent<GenericPopUp> ().setPopUp ("Error", e, "OK", "ok");
			}
        }

    }
    /// <summary>
    /// Gets the local price. /// You can use this function to get the local price after inizialization finishes
    /// </summary>
    /// <returns>The local price.</returns>
    /// <param name="ProductID">Product ID.</param>
    public string getLocalizePrice(string ProductID)
    {
        // Reads from the billing inventory, so it is meaningful only after billing has connected
        // and loaded product details.
        return AndroidInAppPurchaseManager.Client.Inventory.GetProductDetails (ProductID).LocalizedPrice;
    }
    #endregion

	#region LocalNotifications
	[Header("\t***Local Notifications Settings***")]
	[Space(10)]
	[Tooltip("Please create the notification that you want to be in your game.Also it has settings fo rewards after this notification ~AldeVia")]
	public NotificationManager[] notificationmanager;
	[Serializable]
	public class NotificationManager
	{
		/// <summary>
		/// Description is the notification body and Seconds its delay; LocalNotifications reads
		/// only these two fields.
		/// </summary>
		public string Description;
		public int Seconds;
		public bool isRewarded;
		public rType TypeOfReward;
		public enum rType{Cash,Gold,Coins}
		public int ValueRewards;
		
	}
	/// <summary>
	/// Schedules one notification per entry, using the app's product name as the title.
	/// </summary>
	public void LocalNotifications()
	{
		for(int i = 0;i<notificationmanager.Length;i++)
		{
	SA.Common.Pattern.Singleton<UM_NotificationController>.Instance.ScheduleLocalNotification (Application.productName,notificationmanager[i].Description, notificationmanager[i].Seconds);
		}
	}
	/// <summary>
	/// The handler is attached before the load call, so the loaded ID has a listener waiting for
	/// it.
	/// </summary>
	private void LoadLaunchNotification() {
		
		//Here we can subscribe to the AppLaunchNotificationActions:
		Singleton<AndroidNotificationManager> .Instance.OnNotificationIdLoaded += OnNotificationIdLoaded;

		//And after we call:
		Singleton<AndroidNotificationManager> .Instance.LocadAppLaunchNotificationId();
	}

	/// <summary>
	/// Going to background schedules every configured notification; resuming cancels them all.
	/// Notifications can therefore fire only while the app is paused, and each pause schedules a
	/// fresh set.
	/// </summary>
	public void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus == true) {
			LocalNotifications ();
		
			}else{
			SA.Common.Pattern.Singleton<UM_NotificationController>.Instance.CancelAllLocalNotifications ();
			}
	}
	//And then we will be calling it here after load complete:
	private void OnNotificationIdLoaded(int notificationid) {
		// IDs below 1 are treated as a launch without a notification and show nothing.
		if (NeedPopup && (notificationid >= 1)) {

			GameObject MyPopup = Instantiate (PopUpObj);
			MyPopup.name = "MyPopup";
			MyPopup.transform.SetParent (CanvasObj.transform, false);
			string e = "App was laucnhed with notification id: " + notificationid.ToString () + " (Local Notifications)";
			MyPopup.GetComponent<GenericPopUp> ().setPopUp ("Notification ", e, "OK", "ok");
		}
	}
	#endregion

	[TextArea]
	public string Description;
	

	#region SocialSharing
    [Header("\t***Social Sharing Settings***")]
    [Space(10)]
    public bool CanShare = true;
	public Texture2D ShareTexture;

    public enum typeOfSharing { Native_Text, Native_ScreenShot, Facebook_Text, Facebook_ScreenShot, Facebook_Texture, WhatsApp, Twitter_text, Twitter_ScreenShot }
    public typeOfSharing ShareType;

    /// <summary>
    /// Does nothing when CanShare is false; otherwise dispatches on ShareType. The three screenshot
    /// types go through coroutines.
    /// </summary>
    public void Share() { if(CanShare) {
			if (ShareType == typeOfSharing.Facebook_Text) {
				UM_ShareUtility.FacebookShare (Description);
			} else if (ShareType == typeOfSharing.Facebook_ScreenShot) {
				StartCoroutine (PostFBScreenshot ());
			} else if (ShareType == typeOfSharing.Facebook_Texture) {
				UM_ShareUtility.FacebookShare (Description, ShareTexture);
			} else if (ShareType == typeOfSharing.Native_Text) {
				UM_ShareUtility.ShareMedia (Application.productName, Description);
			} else if (ShareType == typeOfSharing.Native_ScreenShot) {
				
				StartCoroutine (PostScreenshot ());
			} else if (ShareType == typeOfSharing.Twitter_text) {
				UM_ShareUtility.TwitterShare (Description);
			} else if (ShareType == typeOfSharing.Twitter_ScreenShot) {
				StartCoroutine (PostTwitterScreenshot ());
			} else if (ShareType == typeOfSharing.WhatsApp) {
				UM_ShareUtility.WhatsappShare (Description, ShareTexture);
			}

		}
    }
    /// <summary>
    /// These direct variants skip the CanShare check.
    /// </summary>
    public void Share_Facebook_Text() { UM_ShareUtility.FacebookShare (Description); }
    public void Share_Facebook_ScreenShot() { StartCoroutine (PostFBScreenshot ()); }
	public void Share_Facebook_Texture() { UM_ShareUtility.FacebookShare (Description, ShareTexture); }

    public void Share_Native_Text() { UM_ShareUtility.ShareMedia (Application.productName, Description); }
    public void Share_Native_ScreenShot() { StartCoroutine(PostScreenshot()); }

    public void Share_Twitter_text() { UM_ShareUtility.TwitterShare(Description); }
    public void Share_Twitter_ScreenShot() { StartCoroutine(PostTwitterScreenshot()); }

    public void Share_WhatsApp_Texture() { UM_ShareUtility.WhatsappShare(Description, ShareTexture); }

    //Gets a screenshot then saves it to texture 2d(okay not saves it), then passes it to the sharing function
    private IEnumerator PostScreenshot()
    {
        // ReadPixels must wait until the frame has finished rendering, so the capture contains the
        // whole drawn screen.
        yield return new WaitForEndOfFrame();

		var width = Screen.width;
		var height = Screen.height;
		// Full-screen RGB24 texture without mipmaps; Apply uploads the read pixels before sharing.
		var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();

		// Share this texture however you want!
		UM_ShareUtility.ShareMedia(Application.productName, Description, tex);
		// The texture is destroyed right after the share call, so each capture's memory is
		// released per share.
		Destroy(tex);




    }
    private IEnumerator PostTwitterScreenshot()
    {
        yield return new WaitForEndOfFrame();

        var width = Screen.width;
        var height = Screen.height;
        var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        // Share this texture however you want!
		UM_ShareUtility.TwitterShare(Description, tex);
        Destroy(tex);

    }
    private IEnumerator PostFBScreenshot()
    {
        yield return new WaitForEndOfFrame();

        var width = Screen.width;
        var height = Screen.height;
        var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        // Share this texture however you want!
		UM_ShareUtility.FacebookShare(Description, tex);
        Destroy(tex);


    }
    #endregion

	#region Chartboost-Main
	[Header("\t***Chartboost***")]
	[Space(10)]
	[Tooltip("Please Enter App ID & App Signature ~AldeVia")]
	public string AppID = string.Empty;
	public string AppSignature = string.Empty;

	/// <summary>
	/// Create runs before CreateWithAppId, and auto-caching follows the autocache field (true).
	/// </summary>
	private void StartChartboost () {
		Chartboost.Create ();
		Chartboost.CreateWithAppId (AppID, AppSignature);
		Chartboost.setAutoCacheAds (autocache);
		
	}

	/// <summary>
	/// Chartboost callbacks only log; none of them grants a reward.
	/// </summary>
	private void didInitialize (bool status) {
		AddLog(string.Format("didInitialize: {0}", status));
	}
	public void ShowChartBoost_Interstitial () {
		if (PlayerPrefs.GetInt ("AddsBought") == 1)
			return;

		// Caches and shows in the same call; whether the show succeeds depends on an ad already
		// being cached.
		Chartboost.cacheInterstitial(CBLocation.Default);
		Chartboost.showInterstitial(CBLocation.Default);
		
	}

	public void ShowChartBoost_RewardedVideo()
	{
		Chartboost.cacheRewardedVideo(CBLocation.Default);
		Chartboost.showRewardedVideo(CBLocation.Default);
	}
	
	public void ShowMoreGames () {
		Chartboost.showMoreApps(CBLocation.Default);
		
	}
	private bool autocache = true;
	/// <summary>
	/// Returned from shouldDisplayRewardedVideo, which Chartboost consults before showing a
	/// rewarded video.
	/// </summary>
	private bool showRewardedVideo = true;

	
	private void didFailToLoadRewardedVideo (CBLocation location, CBImpressionError error) {
		AddLog(string.Format("didFailToLoadRewardedVideo: {0} at location {1}", error, location));
	}
	
	private void didDismissRewardedVideo (CBLocation location) {
		AddLog(string.Format("didDismissRewardedVideo: {0}", location));
	}
	
	private void didCloseRewardedVideo (CBLocation location) {
		AddLog(string.Format("didCloseRewardedVideo: {0}", location));
	}
	
	private void didClickRewardedVideo (CBLocation location) {
		AddLog(string.Format("didClickRewardedVideo: {0}", location));
	}
	
	private void didCacheRewardedVideo (CBLocation location) {
		AddLog(string.Format("didCacheRewardedVideo: {0}", location));
	}
	
	private bool shouldDisplayRewardedVideo (CBLocation location) {
		AddLog(string.Format("shouldDisplayRewardedVideo @{0} : {1}", location, showRewardedVideo));
		return showRewardedVideo;
	}
	
	private void didCompleteRewardedVideo(CBLocation location, int reward) {
		AddLog(string.Format("didCompleteRewardedVideo: reward {0} at location {1}", reward, location));
	}
	
	private void didDisplayRewardedVideo(CBLocation location)
	{
		AddLog(string.Format("didDisplayRewardedVideo: {0}", location));
	}
	#endregion Chartboost-Main
	
	
	private List<string> delegateHistory = new List<string>();
	/// <summary>
	/// Keeps the newest 20 entries, newest first. Example: the 21st insert makes Count 21, so
	/// unneeded is 1 and RemoveRange(20, 1) drops the oldest.
	/// </summary>
	private void AddLog(string text) {
		Debug.Log(text);
		delegateHistory.Insert(0, text + "\n");
		var numHistoryElementsToKeep = 20;
		var unneededHistoryCount = delegateHistory.Count - numHistoryElementsToKeep;
		
		if (unneededHistoryCount > 0) {
			delegateHistory.RemoveRange(numHistoryElementsToKeep, unneededHistoryCount);
		}
	}
	#region myPlatform
	[Serializable]
	public class myPlatform
	{
		/// <summary>
		/// Selects which platform slot StartAdmob writes this entry's three IDs into.
		/// </summary>
		public typeOfPlatform PlatformType;
		public enum typeOfPlatform{Google,Windows,IOS}
		[HideInInspector]
		public string Name = "Google Mobile Ads";
		[Space(10)]
		[Tooltip("Please enter the Banner ads ID ~AldeVia")]
		public string AdmobBannerID = string.Empty;
		[Space(10)]
		[Tooltip("Please enter the Admob interstitial ads ID ~AldeVia")]
		public string AdmobInterstetialID = string.Empty;
		[Space(10)]
		[Tooltip("Please enter the Admob rewarded video ads ID ~AldeVia")]
		public string AdmobRewardedVideoID = string.Empty;
		
		
		
		
		/// <summary>
		/// Plain accessors that StartAdmob reads for each entry.
		/// </summary>
		public string getBannerID(){
			return AdmobBannerID;
		}
		public string getInterstitialID(){
			return AdmobInterstetialID;
		}
		public string getRewardedID(){
			return AdmobRewardedVideoID;
		}
	}
	#endregion

    #region Inapp
    [Header("\t***In-App Purchases Settings***")]
    [Space(10)]
    private int inapp;

    #endregion Inapp

	[Header("\t***Google Play Services***")]
	[Space(10)]
	[Tooltip("Is this game has serviice then check it ~AldeVia")]
	public bool hasServices;

	private bool ageGate;
}
