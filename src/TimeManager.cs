using UnityEngine;

/// <summary>
/// Time manager for controlling time counters in puzzle game bonus cranck
/// </summary>
public class TimeManager : MonoBehaviour, ITimer
{
    #region hidden variables

    float currentTime;
    bool startCounting = false;
    bool isPause = false;
    int timeDirection = 1;
    #endregion

    #region Private Methods
    void Update()
    {
        if (startCounting && !isPause)
        {
            currentTime +=  timeDirection * Time.deltaTime;
        }
    }
    #endregion
    #region Public Methods
    public void SetPositiveOrNegativeCounter(bool positive = true)
    {
        if (positive)
        {
            timeDirection = 1;
        }
        else
        {
            timeDirection = -1;
        }
    }

    /// <summary>
    /// Update time by adding a float value to the time
    /// </summary>
    /// <param name="value"></param>
    public void UpdateTime(float value)
    {
        currentTime += value;
    }

    /// <summary>
    /// For resetting the timer
    /// </summary>
    public void ResetTimer()
    {
        currentTime = 0;
        StopTimer();
    }

    /// <summary>
    /// Start timer counting from the value passed as parameter
    /// </summary>
    /// <param name="maxTime"></param>
    public void StartTimer(float maxTime)
    {
        currentTime = maxTime;
        startCounting = true;
    }

    /// <summary>
    /// Pause timer, can be resumed with ResumeTimer()
    /// </summary>
    public void PauseTimer()
    {
        isPause = true;
    }

    /// <summary>
    /// Generally comes after PauseTimer(), but can be used even if Timer is not paused
    /// </summary>
    public void ResumeTimer()
    {
        isPause = false;
    }

    /// <summary>
    /// Stop timer, ResumeTimer() can't be called after this method 
    /// </summary>
    public void StopTimer()
    {
        startCounting = false;
    }

    /// <summary>
    /// Return float time, used by Bonus cranck to comunicate with other factories
    /// </summary>
    /// <returns></returns>
    public float GetFloatTime()
    {
        return currentTime;
    }

    /// <summary>
    /// Return time in string format (for example "00:00")
    /// </summary>
    /// <returns></returns>
    public string GetFormatedTime(float timeInSeconds = -1)
    {
        System.TimeSpan timeSpan;
        if (timeInSeconds == -1)
            timeSpan = System.TimeSpan.FromSeconds(currentTime);
        else
            timeSpan = System.TimeSpan.FromSeconds(timeInSeconds);

        string formatedTime = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
        return formatedTime;
    }

    /// <summary>
    /// Return time in string format (for example "00:00")
    /// </summary>
    /// <param name="timeInSeconds"></param>
    /// <returns></returns>
    public static string FormatTime(float timeInSeconds)
    {
        System.TimeSpan timeSpan = System.TimeSpan.FromSeconds(timeInSeconds);
        string formatedTime = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
        return formatedTime;
    }
    #endregion
}
