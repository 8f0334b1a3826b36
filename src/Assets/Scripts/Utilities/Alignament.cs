/*
 * Pins a GUI object to a screen corner or edge. After starting, the Arrange coroutine waits frame
 * by frame until CameraManagerGlobal provides the popup or GUI camera, depending on isPopup. It
 * then converts the chosen screen point into a world position on that camera. ArrangeOffline
 * repeats the same placement for a given resolution instead of the live screen size, but it relies
 * on _camera already being set.
 */
using UnityEngine;
using System.Collections;

public class Alignament : MonoBehaviour 
{
    public AlignPosition positon;
    /// <summary>
    /// Chooses which global camera the object is aligned to: the popup camera when true, the GUI
    /// camera otherwise.
    /// </summary>
    public bool isPopup = false;

    /// <summary>
    /// 
    /// Use-Case for prefab creation
    /// drag this prefab as first child to child of camera
    /// start the game
    /// !!!uncheck show settings after done!!!
    /// save prefab
    /// 
    /// </summary>
    public bool showSettings = false;
    /// <summary>
    /// This is filled in by Arrange at runtime rather than from the inspector.
    /// </summary>
    [HideInInspector]
    public Camera _camera;
    void Start() 
    {
        StartCoroutine(Arrange()) ;
    }

    /// <summary>
    /// Yielding null waits one frame per check, so the placement happens on the first frame the
    /// camera exists. If it never appears, the object keeps its original position.
    /// </summary>
    IEnumerator Arrange()
    {
        if (isPopup)
        {
            while (CameraManagerGlobal.popupCamera == null)
            {
                yield return null;
            }
            _camera = CameraManagerGlobal.popupCamera;
        }
        else
        {
            while (CameraManagerGlobal.guiCamera == null)
            {
                yield return null;
            }
            _camera = CameraManagerGlobal.guiCamera;
        }
        if (positon == AlignPosition.BottomLeft)
        {

            
            // ScreenToWorldPoint takes z as distance from the camera. A camera at z = -10 gives
            // depth 10, which places the point on the world z = 0 plane.
            Vector3 newPosition = _camera.ScreenToWorldPoint(new Vector3(0, 0, -_camera.transform.position.z));
            gameObject.transform.position = newPosition;
        }
        if (positon == AlignPosition.BottomRight)
        {
            Vector3 newPosition = _camera.ScreenToWorldPoint(new Vector3(Screen.width, 0, -_camera.transform.position.z));
            gameObject.transform.position = newPosition;
        }
        if (positon == AlignPosition.TopLeft)
        {
            Vector3 newPosition = _camera.ScreenToWorldPoint(new Vector3(0, Screen.height, -_camera.transform.position.z));
            gameObject.transform.position = newPosition;
        }
        if (positon == AlignPosition.MiddleLeft)
        {
            // Screen.height is an int, so the division truncates: 1081 gives 540. Any
            // AlignPosition value not tested here leaves the position untouched.
            Vector3 newPosition = _camera.ScreenToWorldPoint(new Vector3(0, Screen.height / 2, -_camera.transform.position.z));
            gameObject.transform.position = newPosition;
        }
        if (positon == AlignPosition.TopRight)
        {
            Vector3 newPosition = _camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, -_camera.transform.position.z));
            gameObject.transform.position = newPosition;
        }
        if (positon == AlignPosition.MiddleRight)
        {
            Vector3 newPosition = _camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height / 2, -_camera.transform.position.z));
            gameObject.transform.position = newPosition;
        }
    }

    /// <summary>
    /// This uses the same mapping as Arrange but takes its width and height from resolution, and
    /// the float division keeps halves exactly (1081 gives 540.5). It throws if _camera has not
    /// been assigned yet.
    /// </summary>
    public void ArrangeOffline(Vector2 resolution)
    {
        if (positon == AlignPosition.BottomLeft)
        {
            Vector3 newPosition = _camera.ScreenToWorldPoint(new Vector3(0, 0, -_camera.transform.position.z));
            gameObject.transform.position = newPosition;
        }
        if (positon == AlignPosition.BottomRight)
        {
            Vector3 newPosition = _camera.ScreenToWorldPoint(new Vector3(resolution.x, 0, -_camera.transform.position.z));
            gameObject.transform.position = newPosition;
        }
        if (positon == AlignPosition.TopLeft)
        {
            Vector3 newPosition = _camera.ScreenToWorldPoint(new Vector3(0, resolution.y, -_camera.transform.position.z));
            gameObject.transform.position = newPosition;
        }
        if (positon == AlignPosition.MiddleLeft)
        {
            // resolution.y / 2 is a float here, unlike the integer Screen.height / 2 in Arrange.
            Vector3 newPosition = _camera.ScreenToWorldPoint(new Vector3(0, resolution.y / 2, -_camera.transform.position.z));
            gameObject.transform.position = newPosition;
        }
        if (positon == AlignPosition.TopRight)
        {
            Vector3 newPosition = _camera.ScreenToWorldPoint(new Vector3(resolution.x, resolution.y, -_camera.transform.position.z));
            gameObject.transform.position = newPosition;
        }
        if (positon == AlignPosition.MiddleRight)
        {
            Vector3 newPosition = _camera.ScreenToWorldPoint(new Vector3(resolution.x, resolution.y / 2, -_camera.transform.position.z));
            gameObject.transform.position = newPosition;
        }
    }
}
