/*
 * Tests for UIController, the in-game HUD: controller mode at start, the machine gun's heat and
 * bullet bursts, missile reloads, medikits, the pause and store buttons, the two control layouts,
 * and rewarded videos for coins. Timing is checked by counting frames, and the results are read
 * from spawned clone counts, UI fill amounts, active flags, PlayerPrefs and Time.timeScale.
 */
using Heyzap;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class UIControllerTests : SceneTest
{
    [Fact]
    public void StartRegistersInArcadeModeAndHidesTheBannerAfterTwoAndAHalfSeconds()
    {
        // A saved realistic mode (1) is reset to arcade (0) at start, and the controller registers
        // itself with GameController.
        PlayerPrefs.SetInt("ControllerMode", 1);
        Frames(1);
        Assert.Equal(0, PlayerPrefs.GetInt("ControllerMode"));
        Assert.Same(ui, GameController.Instance.ref_UIcontroller);
        im.ShowBanner();
        // Still visible after 121 frames and hidden by 131: the check brackets the
        // two-and-a-half-second delay.
        Frames(120);
        Assert.True(UM_AdManager.Service.bannersVisible[0]);
        Frames(10);
        Assert.False(UM_AdManager.Service.bannersVisible[0]);
    }

    [Fact]
    public void TheMachineGunFiresBurstsWhileHeldAndCoolsWhenReleased()
    {
        Frames(1);
        ui.OnPressedState();
        // Twenty held frames fire one bullet of each kind and cool the heater from 1 to 0.9.
        Frames(20);
        Assert.Equal((1, 1), (Count("GunBullet1(Clone)"), Count("GunBullet2(Clone)")));
        Assert.Equal(0.9f, ui.ref_machineGunHeater.fillAmount, 3);
        ui.OnReleaseState();
        // After release no more bullets fire, and the heater fills back to 1.
        Frames(20);
        Assert.Equal(1, Count("GunBullet1(Clone)"));
        Assert.Equal(1f, ui.ref_machineGunHeater.fillAmount, 3);
    }

    [Fact]
    public void TheMachineGunFiresNothingWhenTooHotOrOnceTheGameIsCompleted()
    {
        Frames(1);
        // A heater at 0.02 is too hot to fire; then the heater is full but the game is complete,
        // so holding fires nothing either.
        ui.ref_machineGunHeater.fillAmount = 0.02f;
        ui.machineFire();
        ui.ref_machineGunHeater.fillAmount = 1;
        scene.isGameCompleted = true;
        ui.OnPressedState();
        Frames(20);
        Assert.Equal(0, Count("GunBullet1(Clone)") + Count("GunBullet2(Clone)"));
    }

    [Fact]
    public void TheMissileLaunchesThenWaitsForItsReload()
    {
        Frames(1);
        ui.missileFire();
        Assert.True(scene.ref_canonAnimation.isPlaying);
        // After 101 frames the missile is still reloading, and a second launch is refused.
        Frames(100);
        ui.missileFire();
        Assert.Equal(1, Count("Missile(Clone)"));
        // By 171 frames the loader is hidden, and the next launch spawns a second missile.
        Frames(70);
        Assert.False(ui.ref_missileGunLoader.gameObject.activeSelf);
        ui.missileFire();
        Assert.Equal(2, Count("Missile(Clone)"));
    }

    [Fact]
    public void AMedikitRestoresHealthAndWithoutOneTheStoreOpens()
    {
        Frames(1);
        PlayerPrefs.SetInt("MedicPackCount", 1);
        var player = GameController.Instance.playerHealth;
        player.health = 10;
        // A medikit restores health from 10 to 100 and uses up the only pack; with none left the
        // store opens and the game pauses.
        ui.consumeMediKit();
        Assert.Equal((100f, 0), (player.health, PlayerPrefs.GetInt("MedicPackCount")));
        ui.consumeMediKit();
        Assert.True(ui.ref_storeGeneric.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void PauseOpensThePauseWindowAndShowsAnAd()
    {
        Frames(1);
        ui.pauseClick();
        Assert.True(scene.ref_pauseWindow.activeSelf);
        // Pausing stops time and plays one Unity Ads video.
        Assert.Equal((0f, 1), (Time.timeScale, Advertisement.Service.shown));
    }

    [Fact]
    public void TheStoreButtonOpensTheStore()
    {
        Frames(1);
        ui.storeClicked();
        Assert.True(ui.ref_storeRoot.activeSelf);
    }

    [Fact]
    public void TheControlLayoutMovesTheButtonsAndTheSecondJoystick()
    {
        Frames(1);
        ui.setRealisticControls();
        // The realistic layout moves both buttons to their second positions, shows the second
        // joystick and saves mode 1; arcade reverses all three.
        Assert.Equal((ui.ref_missleBtnPOs[1].position, ui.ref_machineBtnPOs[1].position), (ui.ref_missleBtn.position, ui.ref_machineBtn.position));
        Assert.True(scene.ref_joystick2.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("ControllerMode"));
        ui.setArcadeControls();
        Assert.Equal((ui.ref_missleBtnPOs[0].position, ui.ref_machineBtnPOs[0].position), (ui.ref_missleBtn.position, ui.ref_machineBtn.position));
        Assert.False(scene.ref_joystick2.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("ControllerMode"));
    }

    [Fact]
    public void WatchVideoRewardsFiftyCoinsFromHeyzapElseUnityAds()
    {
        Frames(1);
        ui.watchVideo();
        HZIncentivizedAd.Service.fetched = false;
        // The first video plays on Heyzap; once nothing is fetched there the second plays on Unity
        // Ads, and 2 × 50 makes 100 coins.
        ui.watchVideo();
        Assert.Equal((1, 1, 100), (HZIncentivizedAd.Service.shown, Advertisement.Service.shown, Coins));
    }
}
