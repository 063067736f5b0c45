/*
 * Tests for VideoToContinue, which offers one revive by video after death. The offer is shown only
 * while currentChance is 0 and isVideoOption is set; a countdown then disables its button after
 * about two hundred frames. A completed video revives the player, and a skipped or unavailable one
 * does not.
 */
using Heyzap;
using UnityEngine;
using Xunit;

public class VideoToContinueTests : SceneTest
{
    [Theory]
    [InlineData(0, true, "white", true)]
    [InlineData(1, true, "grey", false)]
    [InlineData(0, false, "white", false)]
    public void TheOfferShowsWithAVideoAndNoContinueUsed(int currentChance, bool isVideoOption, string colour, bool countdown)
    {
        PlayerPrefs.SetInt("currentChance", currentChance);
        video.isVideoOption = isVideoOption;
        Frames(1);
        Assert.Equal((colour, countdown), (video.videoBtn.color.ToString(), video.ref_videoSlider.transform.parent.gameObject.activeSelf));
    }

    [Fact]
    public void TheCountdownEmptiesOverTwoHundredFramesThenDisablesTheButton()
    {
        // The button is still usable at 190 frames and disabled by 210.
        Frames(190);
        Assert.True(video.ref_videoBtn.interactable);
        Frames(20);
        Assert.False(video.ref_videoBtn.interactable);
    }

    [Fact]
    public void ACompletedVideoRevivesThePlayerOnce()
    {
        Frames(1);
        // The realistic layout is set so that the revive must bring back the second joystick as
        // well.
        ui.setRealisticControls();
        scene.ref_hud.SetActive(false);
        scene.ref_joystick.SetActive(false);
        scene.ref_joystick2.SetActive(false);
        GameController.Instance.playerHealth.health = 0;
        Time.timeScale = 0;
        video.WatchVideoo();
        Assert.True(scene.ref_hud.activeSelf && scene.ref_joystick.activeSelf && scene.ref_joystick2.activeSelf);
        // The revive sets health to 100, restarts time, records the continue as used and removes
        // the offer.
        Assert.Equal((100f, 1f, 1), (GameController.Instance.playerHealth.health, Time.timeScale, PlayerPrefs.GetInt("currentChance")));
        Assert.Null(Object.FindObjectOfType<VideoToContinue>());
    }

    [Fact]
    public void NoContinueWithoutACompletedVideo()
    {
        Frames(1);
        HZIncentivizedAd.Service.viewerSkipsNext = true;
        video.WatchVideoo();
        HZIncentivizedAd.Service.fetched = false;
        video.WatchVideoo();
        // A skipped video and an unavailable one both leave currentChance at 0 and keep the offer
        // on screen.
        Assert.Equal((1, 0), (HZIncentivizedAd.Service.shown, PlayerPrefs.GetInt("currentChance")));
        Assert.NotNull(Object.FindObjectOfType<VideoToContinue>());
    }
}
