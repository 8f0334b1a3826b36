// Stand-in for Unity's engine: Application (empty scenes loaded by name, quit request, device language and platform).
using System;
using System.IO;

namespace UnityEngine
{
    // Unity's values for the languages the game detects.
    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        French = 14,
        German = 15,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Russian = 30,
        Spanish = 34,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42
    }

    public enum RuntimePlatform
    {
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static int loadedLevel { get; internal set; }

        /// <summary>
        /// English unless a test sets it, where Unity reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.English;

        // A desktop player: the game reads the mouse, not touches.
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isMobilePlatform { get { return false; } }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        // At the end of the frame (as in Unity): every root object not kept by DontDestroyOnLoad goes,
        // the empty scene becomes the loaded level, and the survivors get OnLevelWasLoaded(index).
        public static void LoadLevel(string name)
        {
            Host.RequestLevel(name);
        }

        public static void Quit()
        {
            Host.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            // Only logged; Unity opens the address.
            Debug.Log("Application.OpenURL: " + url);
        }
    }
}
