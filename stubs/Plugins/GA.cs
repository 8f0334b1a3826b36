// Stand-in for GameAnalytics (GA.API.Design events): logs each event with Debug.Log.
using UnityEngine;

public static class GA
{
    public static readonly GA_API API = new GA_API();
}

public class GA_API
{
    public readonly GA_Design Design = new GA_Design();
}

public class GA_Design
{
    public void NewEvent(string eventName)
    {
        Debug.Log("GA event: " + eventName);
    }

    public void NewEvent(string eventName, float eventValue)
    {
        Debug.Log("GA event: " + eventName + " = " + eventValue);
    }
}
