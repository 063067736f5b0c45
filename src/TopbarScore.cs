using UnityEngine;

// The HUD's top bar. The scripts only look for it before they reward coins.
public class TopbarScore : MonoBehaviour
{
}
