/*
 * Makes a wall break apart and damages the player on contact. DestroyWall is called from outside
 * and frees every sibling rigidbody while playing a stone sound. The trigger hurts the player each
 * time the player enters, because it never disables itself.
 */
using UnityEngine;

public class AnimationTriggerWall : MonoBehaviour {

    public void DestroyWall()
    {
        // Disabling the collider stops the trigger from damaging the player again once the wall
        // has collapsed.
        collider.enabled = false;
        GameManager.Instance.GetSoundManager().AddFxSound(SoundNames.Obstacle_StoneMultipleHit, false);
        for (int i = 0; i < this.transform.parent.childCount; i++)
        {
            if (this.transform.parent.GetChild(i).GetComponent<Rigidbody>())
            {
                this.transform.parent.GetChild(i).GetComponent<Rigidbody>().isKinematic = false;
                this.transform.parent.GetChild(i).GetComponent<Rigidbody>().useGravity = true;
            }
        }

    }
	void OnTriggerEnter(Collider other) {
        if (other.tag == "Player")
        {
            // A scene named, for example, "Pack0_Level3" deals 20 damage, and any other scene
            // deals 70.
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
