/*
 * Gives a single physics push to every rigidbody within radius when the object spawns, then
 * removes the object two seconds later. Kinematic bodies are not moved by the force.
 */
using UnityEngine;

public class ExplosionBlast : MonoBehaviour {

    public int force = 3;
    public int radius = 10;

    void Start()
    {
        Vector3 explosionPos = transform.position;
        Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
        foreach (Collider hit in colliders)
        {
            if (hit.rigidbody)
            {               
                hit.rigidbody.AddExplosionForce(force, explosionPos, radius, 6.0f);
            }
        }
        Destroy(gameObject, 2);
    }
	
}
