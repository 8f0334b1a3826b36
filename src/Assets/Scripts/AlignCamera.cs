using UnityEngine;

/// <summary>
/// Align camera when it moves from start to garage. Game Logic UI
/// </summary>
public class AlignCamera : MonoBehaviour
{
    // Level placement. OBJ where camera should go
    public Transform objectMove;

    // move lerping
    private bool enableLerp = false;

    private void Start()
    {
    }

    private void LateUpdate()
    {
        // Move camera when enableLerp = true
        if (enableLerp)
        {
            // Speed is 10 units per second, so during the 1.2 second window the camera covers at
            // most 12 units.
            transform.position = Vector3.MoveTowards(transform.position, objectMove.position, Time.deltaTime * 10f);
        }
        else
        {
            // Once the window ends the camera is snapped to objectMove every frame.
            transform.position = objectMove.position;
        }
    }

    private void OnEnable()
    {
        // Enable camera moving
        enableLerp = true;

        // Disable camera move after 1.2 seconds
        Invoke("DisableMove", 1.2f);
    }

    // Disable camera move after 1.2 seconds
    void DisableMove()
    {
        enableLerp = false;
    }
}
