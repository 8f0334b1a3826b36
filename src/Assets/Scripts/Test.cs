using UnityEngine;

public class Test : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Logs once at start and does nothing per frame.
        Debug.Log("START");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
