using UnityEngine;

public class TimeSlowMo : MonoBehaviour
{

    public float timescale = 1f;
	// Use this for initialization
	void Start () {
        // Time.timeScale is global and stays set after this object is destroyed.
        Time.timeScale = timescale;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
