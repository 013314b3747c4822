// Stand-in for Unity's Time: simulated frames of a fixed 1/60 s; nothing sleeps.
namespace UnityEngine
{
    public static class Time
    {
        public const float FrameLength = 1f / 60f;

        internal static float scaledTime;
        internal static float unscaledTimeValue;
        internal static float scaledDelta;
        internal static float fixedTime;
        internal static int frames;
        internal static float scale = 1f;
        internal static bool inFixedStep;

        internal static void Reset()
        {
            scaledTime = 0f;
            unscaledTimeValue = 0f;
            scaledDelta = 0f;
            fixedTime = 0f;
            frames = 0;
            scale = 1f;
            inFixedStep = false;
            fixedDeltaTime = 0.02f;
            maximumDeltaTime = 1f / 3f;
        }

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : scaledDelta; }
        }

        public static float unscaledDeltaTime
        {
            get { return FrameLength; }
        }

        public static float smoothDeltaTime
        {
            get { return scaledDelta; }
        }

        public static float time
        {
            get { return inFixedStep ? fixedTime : scaledTime; }
        }

        public static float unscaledTime
        {
            get { return unscaledTimeValue; }
        }

        public static float realtimeSinceStartup
        {
            get { return unscaledTimeValue; }
        }

        public static float timeSinceLevelLoad
        {
            get { return scaledTime - Engine.sceneLoadTime; }
        }

        public static float fixedDeltaTime = 0.02f;

        public static float fixedUnscaledDeltaTime
        {
            get { return fixedDeltaTime; }
        }

        public static float maximumDeltaTime = 1f / 3f;

        public static int frameCount
        {
            get { return frames; }
        }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }
    }
}
