/*
 * Plays a full-screen movie from the streaming assets folder, raises onVideoComplete and removes
 * this component; an on-screen button can also raise the event while startVideo is set.
 */
using UnityEngine;

public class VideoManager : MonoBehaviour, IVideo
{

    #region events

    public event VideoComplete onVideoComplete;
    #endregion

    #region private variables
    bool startVideo;
    /// <summary>
    /// Static, so once set, later calls on any instance return early and the event fires at most
    /// once.
    /// </summary>
    static bool triggered;
    #endregion
    #region public methods
    public void TriggerVideoCompleteEvent()
    {
        if (triggered) return;
        triggered = true;
        if (onVideoComplete != null)
        {
            onVideoComplete();
        }
        // Removes only this component, not its GameObject.
        Destroy(this);
    }

    /// <summary>
    /// Show video
    /// </summary>
    public void ShowVideo()
    {
        DebugMessages.Write("Start video");

        string url = "file://" + Application.streamingAssetsPath + "/NuOxy.mp4";
        Handheld.PlayFullScreenMovie(url, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
        DebugMessages.Write("exact dupa");

        // The event is raised directly after the play call returns.
        TriggerVideoCompleteEvent();
    }

    /// <summary>
    /// Destroy video
    /// </summary>
    public void DestroyVideo()
    {
        Destroy(this);
    }
    #endregion
    private void OnGUI()
    {
        if (startVideo && GUI.Button(new Rect(Screen.width - Screen.width / 4, 0, Screen.width / 4, Screen.height / 10), "Close video"))
        {
            startVideo = false;

            TriggerVideoCompleteEvent();
        }
    }
}
