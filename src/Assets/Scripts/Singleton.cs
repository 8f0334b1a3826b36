using UnityEngine;

// Base of the game's one-of-a-kind components (GameManager, MenuController, LevelController,
// CameraManagerGlobal, AssetsLoaderManager): Instance is the live one in the scene.
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            // A destroyed object compares equal to null, so a stale instance is looked up again.
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }
}
