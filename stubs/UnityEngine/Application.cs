// Stand-in for UnityEngine's Application, RuntimePlatform, SystemLanguage, Debug, Screen and Time (Unity engine):
// the game runs as its Android build; Debug writes to the console; the clock is the simulated one (Simulator).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8,
        Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17,
        Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26,
        Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34,
        Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41,
        Unknown = 42, Hungarian = 18
    }

    public static class Application
    {
        public const string Identifier = "com.torrovo.happykitchenworld.free";
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static string identifier => Identifier;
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
        public static void OpenURL(string url) => Debug.Log("[Application.OpenURL] " + url);
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(Str(message));
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Console.WriteLine("[Warning] " + Str(message));
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Console.Error.WriteLine("[Error] " + Str(message));
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("[Exception] " + exception);
        public static void LogException(Exception exception, Object context) => LogException(exception);
        static string Str(object o) => o == null ? "Null" : o.ToString();
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    /// <summary>The simulated clock: frames of Simulator.FrameTime seconds.</summary>
    public static class Time
    {
        internal static double s_Time;
        static int s_FrameCount;
        public static float time => (float)s_Time;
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
