/*
 * Sets Unity's global time scale to a given value, or back to normal speed 1.
 */
using UnityEngine;

public class TimeScaleManager : ITimeScale
{
    public void SetTimeScale(float timeScale)
    {
        Time.timeScale = timeScale;
    }

    public void SetDefaultTimeScale()
    {
        Time.timeScale = 1f;
    }
}
