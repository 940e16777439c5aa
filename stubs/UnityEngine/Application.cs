// Stand-in for UnityEngine's Application, RuntimePlatform, SystemLanguage, Debug, Screen and Time (Unity engine):
// the game runs as its Android build; Debug writes to the console; the clock is the simulated one (Simulator).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        IPhonePlayer = 8, Android = 11
    }

    public enum SystemLanguage
    {
        Chinese = 6, English = 10, ChineseSimplified = 40, ChineseTraditional = 41
    }

    public static class Application
    {
        public const string Identifier = "com.torrovo.happykitchenworld.free";
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>
        /// Fixed false, unlike Unity, where it is true while running inside the editor.
        /// </summary>
        public static bool isEditor => false;
        /// <summary>Chinese when LANG starts with zh, else English.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                return lang.StartsWith("zh", StringComparison.OrdinalIgnoreCase) ? SystemLanguage.Chinese : SystemLanguage.English;
            }
        }
        /// <summary>&lt;DeviceFolder&gt;/Android/data/com.torrovo.happykitchenworld.free/files</summary>
        public static string persistentDataPath => Path.Combine(Simulator.DeviceFolder, "Android", "data", Identifier, "files");
        public static string dataPath => Path.Combine(Simulator.DeviceFolder, "data", "app", Identifier, "base.apk");
        /// <summary>
        /// Only logs the URL, unlike Unity, which asks the platform to open it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("[Application.OpenURL] " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(Str(message));
        public static void LogWarning(object message) => Console.WriteLine("[Warning] " + Str(message));
        public static void LogError(object message) => Console.Error.WriteLine("[Error] " + Str(message));
        public static void LogException(Exception exception) => Console.Error.WriteLine("[Exception] " + exception);
        static string Str(object o) => o == null ? "Null" : o.ToString();
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080, unlike Unity, which reports the current screen or window size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    /// <summary>The simulated clock: frames of Simulator.FrameTime seconds.</summary>
    public static class Time
    {
        internal static double s_Time;
        static int s_FrameCount;
        public static float deltaTime => Simulator.FrameTime * timeScale;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount => s_FrameCount;
        internal static void Advance(float dt)
        {
            s_FrameCount++;
            s_Time += dt * timeScale;
        }
        internal static void ResetClock() { s_Time = 0; s_FrameCount = 0; timeScale = 1f; }
    }
}
