/*
 * Offers a single continue after death in exchange for a rewarded video. The button is live only
 * while a Heyzap ad is available, currentChance in PlayerPrefs is below 1 and isVideoOption is
 * set, and a countdown bar disables it when it runs out. Completing the video restores play and
 * uses up the chance.
 */
using UnityEngine;
using UnityEngine.UI;
using Heyzap;

public class VideoToContinue : MonoBehaviour {

    public Image ref_videoSlider;
    public Button ref_videoBtn;

    bool canCall;
    public Image videoBtn;
    public bool isVideoOption;
	void Start ()
    {
        if(isAddAvailable() && PlayerPrefs.GetInt("currentChance",0) < 1)
        {
            videoBtn.color = Color.white;
            
            canCall = true;
            ref_videoSlider.transform.gameObject.transform.parent.transform.gameObject.SetActive(true);
        }
        else
        {
            canCall = false;
            ref_videoSlider.transform.gameObject.transform.parent.transform.gameObject.SetActive(false);
            videoBtn.color = Color.grey;
        }

        // When isVideoOption is false the slider is hidden even if an ad is ready, though the
        // button colour set above is kept.
        if (!isVideoOption)
        {
            canCall = false;
            ref_videoSlider.transform.gameObject.transform.parent.transform.gameObject.SetActive(false);
        }

    }

    bool isAddAvailable()
    {
        if (HZIncentivizedAd.IsAvailable() && PlayerPrefs.GetInt("currentChance", 0) < 1)
            return true;
        return false;
    }

    public void WatchVideoo()
    {
        if (!isAddAvailable())
            return;
        else
            waatchVideo();
    }

    void Update ()
    {
        if (!canCall)
            return;

        // At 0.005 per frame a full bar lasts 200 frames before the button is disabled.
        ref_videoSlider.fillAmount = ref_videoSlider.fillAmount - 0.005f;

        if (ref_videoSlider.fillAmount <= 0)
        {
            ref_videoBtn.interactable = false;
            canCall = false;
        }
    }

    public void videoClickandComplete()
    {
        GameController.Instance.playerHealth.reTake();
        GameController.Instance.ref_sceneController.enableUI();
        GameController.Instance.ref_sceneController.enableJoystic();
        // The second joystick comes back only in realistic mode, matching setRealisticControls in
        // UIController.
        if (PlayerPrefs.GetInt("ControllerMode",0) == 1)
            GameController.Instance.ref_sceneController.enableJoystic2();
        Time.timeScale = 1;
        // Raising currentChance to 1 makes both checks fail on later starts, so no further
        // continue is offered while the value stays at 1 or more.
        PlayerPrefs.SetInt("currentChance", PlayerPrefs.GetInt("currentChance", 0) + 1);
        Destroy(this.transform.gameObject, 0f);
    }

    public void videoCompleteCB()
    {
        videoClickandComplete();
    }

    void waatchVideo()
    {
        if (HZIncentivizedAd.IsAvailable())
        {
            // Tagged "Retry" with amount 0, unlike the "Coins", 50 reward UIController requests.
            IntegrationManager.Instance.ShowHeyzApp_RewardsVideo("Retry", 0);
        }
        else if (IntegrationManager.Instance.hasUnityAds_RewardedVideo())
        {		
            IntegrationManager.Instance.ShowUnityAds_RewardedVideo ("Retry",0);
        }
	}
}
