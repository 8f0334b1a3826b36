/*
 * Destroys its own GameObject after a delay or on contact, optionally leaving a copy of Effect
 * that lasts 3 seconds. Objects whose names contain "Trigger" take damage through their
 * DynamicObject. When Explosive is set, every such object near the first contact point takes half
 * damage.
 */
using UnityEngine;

public class Damage : MonoBehaviour
{
    float timetemp;
    public float TimeActive;

    public float ExplosionRadius = 20;
    public float ExplosionForce = 1000;
    public bool Explosive = false;
    public bool HitedActive = true;
    public int damage = 10;
    public GameObject Effect;

    void Start()
    {
        timetemp = Time.time;
    }
    public void Active()
    {
        if (Effect)
        {
            GameObject effectInstance = (GameObject)Instantiate(Effect, transform.position, transform.rotation);
            Destroy(effectInstance, 3);
        }
        Destroy(gameObject);
    }


    void Update()
    {
        // A TimeActive of zero or less turns off the timer, so the object only goes away on
        // contact.
        if (TimeActive > 0)
        {
            if (Time.time >= timetemp + TimeActive)
            {
                Active();
            }

        }

    }
    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.name.Contains("Trigger"))
        {
            Active();
            collider.GetComponent<DynamicObject>().ObjectHit(damage);

        }
    }

    void OnCollisionEnter(Collision collision)
    {

        // Hitting anything named with "Truck" leaves this object alive, but the radius check below
        // still runs.
        if (!collision.gameObject.name.Contains("Truck"))
        {
            Active();
        }

        Collider[] colliders = Physics.OverlapSphere(collision.contacts[0].point, ExplosionRadius);
        foreach (Collider hit in colliders)
        {
            if (Explosive && hit.gameObject.name.Contains("Trigger"))
            {
                // Integer division: a damage of 11 deals 5.
                hit.GetComponent<DynamicObject>().ObjectHit(damage / 2);
            }
        }

    }


}
