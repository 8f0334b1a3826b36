/*
 * Copies the local positions of the four wheel colliders into static fields on GenericCar when the
 * scene starts, so other code can read each wheel's starting position without holding these
 * colliders.
 */
using UnityEngine;

public class IntitializeWheels : MonoBehaviour {
	// Transforms:
	public Transform wheelsParent;
	public Transform wheelsFL;
	public Transform wheelsFR;
	public Transform wheelsRL;
	public Transform wheelsRR;
	
	// Parents:
	public Transform wheelsFLParent0;
	public Transform wheelsFRParent0;
	public Transform wheelsRLParent0;
	public Transform wheelsRRParent0;

	public Transform wheelsFLParent1;
	public Transform wheelsFRParent1;
	public Transform wheelsRLParent1;
	public Transform wheelsRRParent1;

	public Transform wheelsFLParent2;
	public Transform wheelsFRParent2;
	public Transform wheelsRLParent2;
	public Transform wheelsRRParent2;
	// Colliders:
	public WheelCollider wheelsFLCollider;
	public WheelCollider wheelsFRCollider;
	public WheelCollider wheelsRLCollider;
	public WheelCollider wheelsRRCollider;	
	
	// Use this for initialization
	void Start () {
		// Local positions are relative to each collider's parent, and because the targets are
		// static, a later instance's Start overwrites the values of an earlier one.
		GenericCar.wheelFLPos = wheelsFLCollider.transform.localPosition;
		GenericCar.wheelFRPos = wheelsFRCollider.transform.localPosition;
		GenericCar.wheelRLPos = wheelsRLCollider.transform.localPosition;
		GenericCar.wheelRRPos = wheelsRRCollider.transform.localPosition;

	}

	
}
