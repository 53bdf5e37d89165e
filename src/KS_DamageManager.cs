using UnityEngine;

/// <summary>
/// Health of a destructible object; at 0 it is replaced by its destroyed version, if it has one.
/// </summary>
public class KS_DamageManager : MonoBehaviour
{
    public float health = 100f;
    public GameObject destroyedPrefab;                  //a wreck whose Destroyables explode apart

    /// <summary>
    /// Only the damage is used; the hit data and flags are accepted as KS_BulletMover passes them.
    /// </summary>
    public void ApplyDamage(float damage, Vector3 hitPoint, Vector3 hitDirection, Transform attacker, bool isBullet, bool isExplosion)
    {
        // Several hits in one frame destroy the object only once.
        if (health <= 0)
            return;

        health -= damage;
        if (health <= 0)
        {
            if (destroyedPrefab)
            {
                Instantiate(destroyedPrefab, transform.position, transform.rotation);
            }
            Destroy(gameObject);
        }
    }
}
