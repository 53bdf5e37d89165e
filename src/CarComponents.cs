using UnityEngine;

/// <summary>
/// A vehicle the player drives; one with a bullet prefab and a fire point is armed.
/// </summary>
public class CarComponents : MonoBehaviour
{
    public enum vehicleType
    {
        Car,
        Bike,
        Tank
    }

    public vehicleType myVehicle;
    public GameObject bulletPrefab;
    public Transform firePoint;

    public bool haveWeapon()
    {
        return bulletPrefab != null && firePoint != null;
    }

    public void Fire()
    {
        Instantiate(bulletPrefab, firePoint.position, firePoint.rotation);
    }
}
