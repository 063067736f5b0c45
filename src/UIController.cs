/*
 * Drives the in-game HUD: it turns press and release of the fire button into timed machine-gun
 * bursts limited by a heat bar, fires missiles gated by a reload bar, and handles medkit, pause,
 * store and control-layout buttons. Start registers the component with GameController and caches
 * the player's WeaponController, so the firing methods depend on Start having run. Update is the
 * only place the two bars move, and its flags canFire and isMissileLoaded are what the button
 * handlers read and write.
 */
using UnityEngine;
using UnityEngine.UI;
using Heyzap;



public class UIController : BaseUI
{
//-------------------------------------------------------------------------------------

    [SerializeField]
    public Image ref_machineGunHeater;
    [SerializeField]
    public Image ref_missileGunLoader;
    /// <summary>
    /// Set by OnPressedState and cleared by OnReleaseState; while true, Update drains the heater
    /// and fires every 0.3 s.
    /// </summary>
    bool canFire;
    bool isMachineHot;
    bool isMissileLoaded;
    /// <summary>
    /// Time.time of the last burst, reset on press so the first burst comes 0.3 s after pressing
    /// rather than at once.
    /// </summary>
    float fireTimer;
	WeaponController ref_playerWeapons;

    public GameObject ref_storePOP;
    public GameObject ref_storeRoot;
    public StoreManager ref_store;

    public Transform[] ref_missleBtnPOs;
    public Transform[] ref_machineBtnPOs;

    public Transform ref_missleBtn;
    public Transform ref_machineBtn;

    public GameObject ref_storeGeneric;

//-------------------------------------------------------------------------------------

    // Use this for initialization
    void Start ()
    {
        Invoke("hideBanner",2.5f);

        // Each scene start goes back to arcade mode in PlayerPrefs, the value VideoToContinue
        // reads when deciding whether to restore the second joystick.
        PlayerPrefs.SetInt("ControllerMode",0);
        isMissileLoaded = true;
        isMachineHot  = false;
        canFire = false;
	    GameController.Instance.ref_UIcontroller = this;
        ref_playerWeapons = GameController.Instance.ref_sceneController.ref_playerPosition.GetComponent<WeaponController>();

    }

//-------------------------------------------------------------------------------------
	void hideBanner()
	{
		IntegrationManager.Instance.HideBanner ();
	}

    // Update is called once per frame
    void Update ()
    {
        // The loader is visible only while reloading, and missileFire is what shows it. Fill rises
        // 0.006 per frame, and since Image.fillAmount is clamped to 0..1 it reaches exactly 1
        // after about 167 frames, which marks the missile loaded and hides the bar again.
        if(ref_missileGunLoader.transform.gameObject.activeInHierarchy)
        {
            ref_missileGunLoader.fillAmount = ref_missileGunLoader.fillAmount + 0.006f;
            if(ref_missileGunLoader.fillAmount == 1 )
            {
                isMissileLoaded = true;
                ref_missileGunLoader.fillAmount = 0;
                ref_missileGunLoader.transform.gameObject.SetActive(false);
            }
            else
            {
                ref_missileGunLoader.transform.gameObject.SetActive(true);
                isMissileLoaded = false;
            }
        }
        if(canFire)
        {
            // Holding drains the heat bar by 0.005 per frame and releasing refills it twice as
            // fast, so from full 200 frames of firing empty it and 100 frames of rest refill it.
            ref_machineGunHeater.fillAmount = ref_machineGunHeater.fillAmount - 0.005f;
            
            if( (Time.time - fireTimer) > 0.3f)
            {
                if (GameController.Instance.ref_sceneController.isGameCompleted == false)
                {
                    machineFire();
                }
                fireTimer = Time.time;
            }
        }
        else
        {
            ref_machineGunHeater.fillAmount = ref_machineGunHeater.fillAmount + 0.010f;
        }


    }
    
    public void consumeMediKit()
    {
        int count = ref_store.GetMediPackCount();
        if (count>0)
        {
            PlayerPrefs.SetInt("MedicPackCount",PlayerPrefs.GetInt("MedicPackCount",0) - 1);
            GameController.Instance.playerHealth.resetPlayerHealth();
        }
        else
        {
            // With no kits the game is frozen at timeScale 0 while the generic store is open.
            Time.timeScale = 0;
            ref_storeGeneric.SetActive(true);
            Debug.Log("MIRA STORE");
        }
    }
	public void pauseClick()
	{
		GameController.Instance.ref_sceneController.LevelPauseWindow ();
        IntegrationManager.Instance.ShowUnity_SkipableVideo();
	}

    public void machineFire()
    {
		// Bursts are skipped once the heater is at 0.02 or below, so an overheated gun stays
		// silent until a release lets the bar refill.
		if (ref_machineGunHeater.fillAmount > 0.02f)
		{
            // Each burst launches weapon 1 then weapon 2, leaving CurrentWeapon at 2.
            ref_playerWeapons.CurrentWeapon = 1;
            ref_playerWeapons.LaunchWeapon ();
            ref_playerWeapons.CurrentWeapon = 2;
            ref_playerWeapons.LaunchWeapon ();
		}
	}

    public void missileFire()
    {
        // Showing the loader starts the reload in Update. On the first shot isMissileLoaded is
        // still true from Start, so the missile fires; on the next frame Update sees a fill below
        // 1 and clears the flag until the bar fills.
        ref_missileGunLoader.transform.gameObject.SetActive(true);
        if (!isMissileLoaded)
            return;

        GameController.Instance.ref_sceneController.canonAnimatiom();

        ref_playerWeapons.CurrentWeapon = 0;
        ref_playerWeapons.LaunchWeapon();
    }

    public void OnPressedState()
    {
        canFire = true;
        fireTimer = Time.time;

    }
    public void OnReleaseState()
    {
        canFire = false;
    }


   
	public void storeClicked()
	{
		ref_storeRoot.SetActive (true);
	}

    public void watchVideo()
    {
        // Heyzap is tried first, then Unity Ads, as VideoToContinue does for its continue.
        if (HZIncentivizedAd.IsAvailable())
            IntegrationManager.Instance.ShowHeyzApp_RewardsVideo("Coins", 50);
        else if (IntegrationManager.Instance.hasUnityAds_RewardedVideo())
            IntegrationManager.Instance.ShowUnityAds_RewardedVideo("Coins", 50);
    }
    #region SCREEN_BTN_SET_REALISTIC
    public void setRealisticControls()
    {
        PlayerPrefs.SetInt("ControllerMode", 1);
        // Index 1 holds the realistic layout positions and index 0 the arcade ones, so both arrays
        // need at least two entries.
        ref_missleBtn.transform.position = ref_missleBtnPOs[1].position;
        ref_machineBtn.transform.position = ref_machineBtnPOs[1].position;
        GameController.Instance.ref_sceneController.enableJoystic2();
    }

    public void setArcadeControls()
    {
        PlayerPrefs.SetInt("ControllerMode", 0);
        ref_missleBtn.transform.position = ref_missleBtnPOs[0].position;
        ref_machineBtn.transform.position = ref_machineBtnPOs[0].position;
        GameController.Instance.ref_sceneController.disableJoystic2();
    }
    #endregion 
}
