/*
 * On start, breaks an object apart. Each listed part without a Rigidbody gets one, plus a
 * BoxCollider and an explosion effect child, and is unparented. Then every part with a Rigidbody
 * is pushed by an explosion centred 2 units below this object and destroyed after 10 seconds.
 */
using UnityEngine;

public class Destroyables : MonoBehaviour
{
    public GameObject ExplosionEffect;

    public bool isExpoloded = false;
    public GameObject[] BodyParts;

    public float upwardsModifier = 1;
    public ForceMode forceMode;

    public float ForceApplied = 150;

    public float Radius = 50;

    // Start is called before the first frame update
    void Start()
    {
        ApplyExplosion(ForceApplied,Radius);
    }


    public void ApplyExplosion(float force, float radius)
    {
        foreach (GameObject parts in BodyParts)
        {
            // Rigidbody presence marks a part as already detached, so a later call only reapplies
            // force without spawning effects again.
            if (!parts.GetComponent<Rigidbody>())
            {
                parts.AddComponent<Rigidbody>();
                GameObject spawnObj = GameObject.Instantiate(ExplosionEffect, parts.transform);
                spawnObj.transform.SetParent(parts.transform);
                parts.transform.parent = null;
                parts.AddComponent<BoxCollider>();
            }
        }

        foreach (GameObject parts in BodyParts)
        {
            if (parts.GetComponent<Rigidbody>())
            {
                parts.GetComponent<Rigidbody>().AddExplosionForce(force, transform.position + new Vector3(0, -2, 0), radius, upwardsModifier, forceMode);
                GameObject.Destroy(parts, 10);
            }
        }
    }


}
