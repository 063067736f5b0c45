using UnityEngine;

public class PlayerHealth : MonoBehaviour
{
    public float maxHealth = 100;
    public float health = 100;

    // A medikit: health back to full.
    public void resetPlayerHealth()
    {
        health = maxHealth;
    }

    // The continue: the player comes back with full health.
    public void reTake()
    {
        gameObject.SetActive(true);
        resetPlayerHealth();
    }
}
