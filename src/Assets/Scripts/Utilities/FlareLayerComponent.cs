/*
 * DisableLens(true) enables the assigned lensFlare, and false disables it.
 */
using UnityEngine;

public class FlareLayerComponent : MonoBehaviour {

    public Behaviour lensFlare;
    public void DisableLens(bool enableLayer)
    {
        lensFlare.enabled = enableLayer;
    }


    
}
