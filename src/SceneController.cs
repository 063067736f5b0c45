/*
 * Holds references to the HUD, pause window, two joysticks and cannon animation, and offers short
 * methods that play the animation or switch those objects on or off. LevelPauseWindow also sets
 * Time.timeScale to 0, which stops frames from advancing Time.time; no method here restores it.
 */
using UnityEngine;

public class SceneController : MonoBehaviour
{
    // The player's Transform, which carries the WeaponController.
    public Transform ref_playerPosition;
    public bool isGameCompleted;

    public GameObject ref_pauseWindow;
    public GameObject ref_hud;
    public GameObject ref_joystick;
    public GameObject ref_joystick2;
    public Animation ref_canonAnimation;

    public void LevelPauseWindow()
    {
        ref_pauseWindow.SetActive(true);
        Time.timeScale = 0;
    }

    public void canonAnimatiom()
    {
        ref_canonAnimation.Play();
    }

    public void enableUI()
    {
        ref_hud.SetActive(true);
    }

    public void enableJoystic()
    {
        ref_joystick.SetActive(true);
    }

    public void enableJoystic2()
    {
        ref_joystick2.SetActive(true);
    }

    public void disableJoystic2()
    {
        ref_joystick2.SetActive(false);
    }
}
