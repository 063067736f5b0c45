using UnityEngine;

public class MainMenuUiController : MonoBehaviour
{
    // The canvas that popups are parented to.
    public GameObject canvasObj;
}
