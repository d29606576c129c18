// Stand-in for UnityEngine's Application (Unity does not run here): paths beside the build, a data folder (GAME_DATA_DIR or the temp dir), English by default, Quit saves PlayerPrefs.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static SystemLanguage language = SystemLanguage.English;

        public static string dataPath
        {
            get { return AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar); }
        }

        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }

        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "game-data");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>
        /// Unity reports the operating system's language; here it stays English unless code in this
        /// assembly sets it.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get { return language; }
            internal set { language = value; }
        }

        public static int targetFrameRate { get; set; } = -1;
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string version { get { return "1.0"; } }
        public static string identifier { get { return ""; } }

        // Set by Quit: the host decides when to stop stepping.
        internal static bool QuitRequested;

        /// <summary>
        /// Unity's Quit closes the player; this one only sets QuitRequested and saves PlayerPrefs,
        /// so the game keeps running until the host stops stepping.
        /// </summary>
        public static void Quit()
        {
            QuitRequested = true;
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Does nothing here, where Unity would open the URL in the system's browser.
        /// </summary>
        public static void OpenURL(string url) { }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        Afrikaans = 0,
        Arabic = 1,
        Basque = 2,
        Belarusian = 3,
        Bulgarian = 4,
        Catalan = 5,
        Chinese = 6,
        Czech = 7,
        Danish = 8,
        Dutch = 9,
        English = 10,
        Estonian = 11,
        Faroese = 12,
        Finnish = 13,
        French = 14,
        German = 15,
        Greek = 16,
        Hebrew = 17,
        Hungarian = 18,
        Icelandic = 19,
        Indonesian = 20,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Latvian = 24,
        Lithuanian = 25,
        Norwegian = 26,
        Polish = 27,
        Portuguese = 28,
        Romanian = 29,
        Russian = 30,
        SerboCroatian = 31,
        Slovak = 32,
        Slovenian = 33,
        Spanish = 34,
        Swedish = 35,
        Thai = 36,
        Turkish = 37,
        Ukrainian = 38,
        Vietnamese = 39,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42
    }
}
