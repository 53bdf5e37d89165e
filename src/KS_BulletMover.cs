/*
 * Moves a projectile forward every physics step, speeding it up toward a cap. On collision it
 * either damages a target whose tag is listed or leaves a miss effect, then removes itself.
 */
using UnityEngine;

public class KS_BulletMover : MonoBehaviour
{
    public int Lifetime = 0;
    public float Speed = 80.0f;
    public float SpeedMax = 80.0f;
    public float SpeedMult = 1.0f;
    public float damage;
    public GameObject hitEffect;
    public string[] targetTag;

    void Start()
    {
        // With the default Lifetime of 0, the bullet is destroyed at the end of the current frame.
        // A positive value is its lifetime in seconds.
        Destroy(gameObject, Lifetime);
    }

    void FixedUpdate()
    {
        if (!GetComponent<Rigidbody>()) return;

        if (Speed < SpeedMax)
        {
            // For example, SpeedMult 10 at a 0.02 s step adds 0.2 per step. The check comes before
            // the add, so speed can pass SpeedMax by one step's worth.
            Speed += (SpeedMult * Time.fixedDeltaTime);
        }

        GetComponent<Rigidbody>().velocity = transform.forward * Speed;
    }

    void OnCollisionEnter(Collision col)
    {
        foreach (var hitTag in targetTag)
        {
            if (col.gameObject.tag.Equals(hitTag))
            {
                GameObject effect = Instantiate(hitEffect, col.gameObject.transform.position, Quaternion.identity);
                Destroy(effect, 3);

                // A helicopter takes the damage through HeliAIController, otherwise a
                // KS_DamageManager gets it if present. The hit effect is parented only to
                // helicopters.
                if (col.gameObject.GetComponent<HeliAIController>())
                {
                    effect.transform.parent = col.gameObject.transform;
                    col.gameObject.GetComponent<HeliAIController>().ApplyDamage(damage);
                }
                else if (col.gameObject.GetComponent<KS_DamageManager>())
                {
                    col.gameObject.GetComponent<KS_DamageManager>().ApplyDamage(damage, Vector3.zero, Vector3.zero, transform, true, false);
                }

                Destroy(gameObject);
            }

            // A miss is one that matches none of the tags; its effect spawns once.
            else if(System.Array.IndexOf(targetTag, col.gameObject.tag) < 0 && !col.gameObject.tag.Equals(this.tag))
            {
                print("else here");
                GameObject effect = Instantiate(hitEffect, gameObject.transform.position, Quaternion.identity);
                // Parenting the miss effect to the struck object keeps it on that object if it
                // moves.
                effect.transform.parent = col.gameObject.transform;
                Destroy(effect, 3);
                print("col.GameObject.Name :" + col.gameObject.name + "TAG :" + col.gameObject.tag);
                Destroy(gameObject);
                break;
            }
        }
    }
}
