using UnityEngine;

public class GameController : MonoBehaviour
{
    // This scene's GameController: each scene brings its own.
    public static GameController Instance;

    public UIController ref_UIcontroller;
    public SceneController ref_sceneController;
    public PlayerHealth playerHealth;

    void Awake()
    {
        Instance = this;
    }
}
