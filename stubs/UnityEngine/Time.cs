// Stand-in for Unity's engine: Time, driven by Host's frame loop at a fixed step of 1/30 s (never the wall clock).
namespace UnityEngine
{
    public static class Time
    {
        internal const float Step = 1f / 30f;

        internal static double gameTime;
        internal static double fixedTime;
        internal static double realTime;
        internal static float frameDelta = Step;
        internal static bool inFixedUpdate;
        static float scale = 1f;

        public static int frameCount { get; internal set; }

        public static float time { get { return (float)(inFixedUpdate ? fixedTime : gameTime); } }

        // Inside FixedUpdate this is fixedDeltaTime, as in Unity.
        public static float deltaTime { get { return inFixedUpdate ? fixedDeltaTime : frameDelta; } }

        public static float unscaledDeltaTime { get { return Step; } }

        public static float fixedDeltaTime { get; set; } = Step;

        public static float realtimeSinceStartup { get { return (float)realTime; } }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        internal static void NewFrame()
        {
            frameCount++;
            realTime += Step;
            frameDelta = Step * scale;
            gameTime += frameDelta;
        }

        // One more FixedUpdate is due when fixed time is behind game time.
        internal static bool NextFixedStep()
        {
            if (fixedDeltaTime <= 0f || fixedTime + fixedDeltaTime > gameTime + 1e-6)
                return false;
            fixedTime += fixedDeltaTime;
            return true;
        }

        internal static void Reset()
        {
            frameCount = 0;
            gameTime = fixedTime = realTime = 0;
            frameDelta = Step;
            inFixedUpdate = false;
            scale = 1f;
            fixedDeltaTime = Step;
        }
    }
}
