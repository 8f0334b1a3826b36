/*
 * Frees a breakable group of physics pieces once the player touches this trigger. Sibling pieces
 * stay frozen until then.
 */
using UnityEngine;

public class AnimationTrigger : MonoBehaviour {

	void OnTriggerEnter(Collider other) {
        if (other.tag == "Player" || other.tag == "PlayerDrill")
        {
            // Turning the trigger off first makes it fire only once, and it also covers this
            // object itself, which is one of the parent's children.
            collider.enabled = false;
            
            for(int i = 0; i < this.transform.parent.childCount; i++)
            {
                if (this.transform.parent.GetChild(i).GetComponent<Rigidbody>())
                {
                    this.transform.parent.GetChild(i).GetComponent<Rigidbody>().isKinematic = false;
                    this.transform.parent.GetChild(i).GetComponent<Rigidbody>().useGravity = true;
                }
            }
            
            
        }
    }
}
