using UnityEngine;

public class RotateJoy : MonoBehaviour {
	public float x = 1.125f;
	public float y =1.125f;
	public float time = 2.0f;
	public float delay = 0.125f;
	public string loopType = "pingPong";
	// Use this for initialization
	void Start () {
		iTween.ScaleBy(gameObject, iTween.Hash("x", x, "y", y, "easeType", "easeInOutBack", "loopType", loopType, "time", time, "delay", delay));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
