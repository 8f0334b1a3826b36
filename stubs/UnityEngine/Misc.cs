// Stand-in for Unity's engine: Rect, Random, a fixed Screen, QualitySettings, Cursor, Handheld and an immediate-mode GUI whose buttons only the host presses.
namespace UnityEngine
{
    // The static state of the classes below, put back by Host.Reset.
    internal static class MiscState
    {
        internal static void Reset()
        {
            Random.seed = 0;
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            QualitySettings.SetQualityLevel(0);
            Cursor.texture = null;
            GUI.pressed = GUI.current = null;
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();
        private static int currentSeed;

        public static int seed
        {
            get { return currentSeed; }
            set { currentSeed = value; generator = new System.Random(value); }
        }

        public static float value
        {
            get { return (float)generator.NextDouble(); }
        }

        // max exclusive
        public static int Range(int min, int max)
        {
            if (max <= min)
                return min;
            return generator.Next(min, max);
        }

        // max inclusive
        public static float Range(float min, float max)
        {
            // NextDouble is below 1, so the result reaches max only through float rounding, unlike
            // Unity's float Range, which includes max.
            return min + (float)generator.NextDouble() * (max - min);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1280 by 720, unlike Unity, which reports the real screen or window
        /// size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class QualitySettings
    {
        private static int level;

        public static int GetQualityLevel()
        {
            return level;
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
            // applyExpensiveChanges is ignored, and only the index is stored; Unity also applies
            // the settings of the chosen level.
            level = index;
        }
    }

    public enum CursorMode
    {
        Auto,
        ForceSoftware
    }

    public static class Cursor
    {
        public static Texture2D texture;

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            // hotspot and cursorMode are ignored; only the texture is kept.
            Cursor.texture = texture;
        }
    }

    public enum FullScreenMovieControlMode
    {
        Full,
        Minimal,
        CancelOnInput,
        Hidden
    }

    public enum FullScreenMovieScalingMode
    {
        None,
        AspectFit,
        AspectFill,
        Fill
    }

    public static class Handheld
    {
        // No video here: the movie "ends" at once.
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Debug.Log("Handheld.PlayFullScreenMovie " + path);
            return true;
        }
    }

    public static class GUI
    {
        internal static string pressed;  // for the next frame only (Host.PressGUIButton)
        internal static string current;

        internal static void NewFrame()
        {
            current = pressed;
            pressed = null;
        }

        // True in the frame the host pressed the button with this text.
        public static bool Button(Rect position, string text)
        {
            return text == current;
        }

        /// <summary>
        /// Draws nothing, unlike Unity's GUI.Label, which shows the text.
        /// </summary>
        public static void Label(Rect position, string text)
        {
        }
    }
}
