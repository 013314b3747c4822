// Stand-in for Unity's Time: simulated frames of a fixed 1/60 s; nothing sleeps.
namespace UnityEngine
{
    /// <summary>
    /// Unscaled frame time is fixed at 1/60 s here, where Unity measures each real frame.
    /// </summary>
    public static class Time
    {
        public const float FrameLength = 1f / 60f;

        internal static float scaledDelta;
        internal static int frames;
        internal static float scale = 1f;
        internal static bool inFixedStep;

        internal static void Reset()
        {
            scaledDelta = 0f;
            frames = 0;
            scale = 1f;
            inFixedStep = false;
            fixedDeltaTime = 0.02f;
        }

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : scaledDelta; }
        }

        public static float unscaledDeltaTime
        {
            get { return FrameLength; }
        }

        public static float fixedDeltaTime = 0.02f;

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }
    }
}
