/*
 * Shows the stored coin total in a Text; call updateTotalCoinsText after the total changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreUIController : MonoBehaviour
{
    public Text totalCoinsText;

    public void updateTotalCoinsText()
    {
        totalCoinsText.text = PlayerPrefs.GetInt("TotalCoins", 0).ToString();
    }
}
