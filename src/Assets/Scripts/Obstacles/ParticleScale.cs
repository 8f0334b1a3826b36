/*
 * Scales each direct child's legacy particleEmitter once at start. Size and all velocities are
 * multiplied by particleScale, so 2 doubles both. Every direct child needs an emitter.
 */
using UnityEngine;

public class ParticleScale : MonoBehaviour {

	public float particleScale = 1.0f;

	void Start () {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).particleEmitter.maxSize *= particleScale;
            transform.GetChild(i).particleEmitter.worldVelocity *= particleScale;
            transform.GetChild(i).particleEmitter.localVelocity *= particleScale;
            transform.GetChild(i).particleEmitter.rndVelocity *= particleScale;
            transform.GetChild(i).particleEmitter.angularVelocity *= particleScale;
            transform.GetChild(i).particleEmitter.rndAngularVelocity *= particleScale;
            
        }
	}

	void Update () {
	}
	
}
