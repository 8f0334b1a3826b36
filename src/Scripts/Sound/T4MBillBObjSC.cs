/*
 * Holds Renderer and Transform references, hidden from the Inspector, for other components to set
 * and use.
 */
using UnityEngine;

public class T4MBillBObjSC : MonoBehaviour {
    [HideInInspector]
    public Renderer Render;

    [HideInInspector]
    public Transform Transf;
}
