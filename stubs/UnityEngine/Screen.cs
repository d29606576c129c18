// Stand-in for UnityEngine's Screen (Unity does not run here): a 1080x1920 portrait screen by default; the host changes it with SetResolution.
namespace UnityEngine
{
    public static class Screen
    {
        static int screenWidth = 1080;
        static int screenHeight = 1920;

        public static int width { get { return screenWidth; } }
        public static int height { get { return screenHeight; } }
        public static bool fullScreen { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            screenWidth = width;
            screenHeight = height;
            fullScreen = fullscreen;
        }
    }
}
