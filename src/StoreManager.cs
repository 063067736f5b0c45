/*
 * Reads and updates the coin and medikit counts in PlayerPrefs, where a missing key counts as 0.
 */
using UnityEngine;

public class StoreManager : MonoBehaviour
{
    public void addCoins(int coins)
    {
        PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins", 0) + coins);
    }

    public int GetMediPackCount()
    {
        return PlayerPrefs.GetInt("MedicPackCount", 0);
    }
}
