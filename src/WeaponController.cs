using UnityEngine;

public class WeaponController : MonoBehaviour
{
    // Index into weapons: 0 is the missile, 1 and 2 the machine guns.
    public int CurrentWeapon;
    public GameObject[] weapons;
    public Transform launcher;

    public void LaunchWeapon()
    {
        GameObject projectile = Instantiate(weapons[CurrentWeapon]);
        projectile.transform.position = launcher.position;
    }
}
