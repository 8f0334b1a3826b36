/*
 * Provides an explosive obstacle. When the player touches it, it takes damage through its
 * DynamicObject and hurts the player. When expl runs, it pushes nearby rigidbodies outward, plays
 * a sound and spawns a particle prefab chosen by the explosion enum.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {

    public enum explosionType { Explosion_Fire, Explosion_Dirt, Boti }
    public explosionType explosion;
    public int force = 3;
    public int radius = 10;

	// Use this for initialization
	void Start () {
	}
    public void ObjectHit()
    {

    }
                

    public void StartExplosion()
    {
      // The prefab path comes from the enum member's name, so Explosion_Dirt loads
      // "Particles/Explosion_Dirt". Renaming a member therefore requires a prefab under the new
      // name.
      GameObject  explosionLocal = Instantiate(Resources.Load("Particles/" + explosion.ToString()))as GameObject;
            explosionLocal.transform.position = gameObject.transform.position;
    }

    public void expl()
    {
        // Turning the collider off stops a second trigger hit once the object has exploded.
        collider.enabled = false;
        GameManager.Instance.GetSoundManager().AddFxSound(SoundNames.Obstacle_Explosion01, false);
        Vector3 explosionPos = transform.position;
        Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
        foreach (Collider hit in colliders)
        {
            if (hit.rigidbody)
            {
                // Kinematic bodies ignore forces, so each body is made dynamic first. Otherwise
                // AddExplosionForce would not move frozen pieces.
                hit.rigidbody.isKinematic = false;
                // With the defaults, force 3 is applied within radius 10, and the 6.0 upwards
                // modifier lifts bodies as well as pushing them away.
                hit.rigidbody.AddExplosionForce(force,explosionPos,radius,6.0f);
            }
        }
        StartExplosion();
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            // The object's whole objectLife is passed as the hit amount.
            gameObject.GetComponent<DynamicObject>().ObjectHit(gameObject.GetComponent<DynamicObject>().objectLife);
            if (Application.loadedLevelName.Contains("Pack0"))
            {
                LevelController.Instance.GetPlayerController().ApplyDamage(20);
            }
            else
            {
                LevelController.Instance.GetPlayerController().ApplyDamage(70);
            }
            
            WheelCar.flip = false;
        }
    }
}
