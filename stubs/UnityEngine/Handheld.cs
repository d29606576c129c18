// Stand-in for UnityEngine's Handheld (Unity does not run here): no device, so nothing buzzes; the vibrations asked for are counted (vibrateCount, cleared by EngineHost.Reset) so a run can read them, and the activity indicator does nothing.
namespace UnityEngine
{
    public static class Handheld
    {
        static Handheld()
        {
            EngineHost.Resetting += () => vibrateCount = 0;
        }

        public static int vibrateCount { get; private set; }

        public static void Vibrate() { vibrateCount++; }
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
    }
}
