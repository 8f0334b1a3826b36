using UnityEngine;

/// <summary>
/// After Story part of level is done this script starts time counting in world levels
/// </summary>
public class OnStoryLevelDone : MonoBehaviour
{
    public void AnimationStoryDone()
    {
        // The timer starts only in scenes whose name contains "World".
        if (Application.loadedLevelName.Contains("World"))
        {
            Singleton<LevelController>.Instance.StartTimeCounter();
        }
    }
}
