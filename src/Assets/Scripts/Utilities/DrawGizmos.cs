/*
 * Holds inspector settings for gizmo drawing, with no logic.
 */
using UnityEngine;

public class DrawGizmos : MonoBehaviour {

    public bool showGraphic;
    public bool showName;
    public Vector3 graphicSize;
    public Color gizmoColor;
}
