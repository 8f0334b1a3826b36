using UnityEngine;


#region DebugMessages

// The game's log. GameManager sets printToScreen from its onScreenDebug flag and adds this
// component when it is on; the messages go to Debug.Log either way.
public class DebugMessages : MonoBehaviour
{
    public static bool printToScreen = false;

    // object, like Debug.Log: the game logs strings and, once, an int (OutOfTimePopup).
    public static void Write(object message)
    {
        Debug.Log(message);
    }
}

#endregion


#region GeneralFunctions

public static class GeneralFunctions
{
    // Screen point (pixels) to a world point seen by the given camera.
    public static Vector3 ScreenToWorld(Vector2 position, Camera camera)
    {
        return camera.ScreenToWorldPoint(new Vector3(position.x, position.y, 0f));
    }

    // Touch input on phones and tablets; mouse input everywhere else.
    public static bool IsMobile()
    {
        return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
    }

    // Shown while a purchase runs.
    public static void StartLoadingIndicator()
    {
        Debug.Log("Loading indicator started");
    }

    public static void StopLoadingIndicator()
    {
        Debug.Log("Loading indicator stopped");
    }
}

#endregion


#region DeviceChecking

public static class DeviceChecking
{
    // true: the device gets the high quality level (1), false: the low one (0).
    // Used once, when no quality is saved yet (GameManager.SetCurrentQuality).
    public static bool GPUCapability()
    {
        return true;
    }
}

#endregion


#region HUDFPS

public static class HUDFPS
{
    // Frames per second of the current frame.
    public static float FPS
    {
        get { return Time.deltaTime > 0f ? 1f / Time.deltaTime : 0f; }
    }
}

#endregion
