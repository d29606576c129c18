// Stand-in for UnityEngine's Handheld (Unity does not run here): no device, so vibration and the activity indicator do nothing.
namespace UnityEngine
{
    public static class Handheld
    {
        public static void Vibrate() { }
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
    }
}
