// Stand-in for UnityEngine's Time (Unity does not run here): frame and fixed-step clocks advanced by EngineHost.Step with a fixed frame time; realtimeSinceStartup is the frames' real time plus the real time spent in the current frame.
namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        internal static double unscaledNow;
        internal static double fixedNow;
        internal static float delta;
        internal static float unscaledDelta;
        internal static float scale = 1f;
        internal static float fixedDelta = 0.02f;
        internal static int frames;
        internal static bool inFixedStep;
        static readonly System.Diagnostics.Stopwatch realClock = System.Diagnostics.Stopwatch.StartNew();

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDelta : delta; }
        }

        public static float time
        {
            get { return inFixedStep ? (float)fixedNow : (float)now; }
        }

        public static float unscaledDeltaTime
        {
            get { return unscaledDelta; }
        }

        public static float unscaledTime
        {
            get { return (float)unscaledNow; }
        }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        public static float fixedDeltaTime
        {
            get { return fixedDelta; }
            set { fixedDelta = value < 0.0001f ? 0.0001f : value; }
        }

        public static float fixedTime
        {
            get { return (float)fixedNow; }
        }

        // Each stepped frame stands for its frame time of real time; within a frame the real clock runs on.
        public static float realtimeSinceStartup
        {
            get { return (float)(unscaledNow + realClock.Elapsed.TotalSeconds); }
        }

        public static int frameCount
        {
            get { return frames; }
        }

        internal static void BeginFrame(float frameTime)
        {
            frames++;
            unscaledDelta = frameTime;
            unscaledNow += frameTime;
            delta = frameTime * scale;
            now += delta;
            realClock.Restart();
        }

        internal static void Clear()
        {
            now = unscaledNow = fixedNow = 0;
            delta = unscaledDelta = 0f;
            scale = 1f;
            fixedDelta = 0.02f;
            frames = 0;
            inFixedStep = false;
            realClock.Restart();
        }
    }
}
