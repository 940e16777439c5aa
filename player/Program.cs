// The start: does the Unity player's part only. It builds what the game's main scene holds, adds `Game`,
// then runs frames and passes typed commands to the engine stand-in (stubs/UnityEngine).
using System;
using System.Globalization;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        /// <summary>Starts the app afresh: builds the main scene (as the Unity scene holds it) and runs the first frame.</summary>
        public static GameObject Boot(string deviceFolder = null)
        {
            Simulator.Reset();
            Simulator.ReloadStatics(typeof(Game).Assembly);
            if (deviceFolder != null) Simulator.DeviceFolder = deviceFolder;

            GameObject camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();

            GameObject root = new GameObject("Root");
            root.AddComponent<Canvas>();
            foreach (string layer in new[] { "Home", "Mediu", "Top", "PopUp", "TopMost", "Guide" })
                new GameObject(layer).transform.SetParent(root.transform, false);

            GameObject soundPlayer = new GameObject("SoundPlayer");
            soundPlayer.tag = "SoundPlayer";
            foreach (string source in new[] { "BGMSound", "Sound_Loop", "Sound_Relish", "Sound1", "Sound2", "Sound3", "Sound4", "Sound5" })
            {
                GameObject go = new GameObject(source);
                go.AddComponent<AudioSource>().loop = source == "Sound_Loop" || source == "Sound_Relish"; // the scene's endless loops
                go.transform.SetParent(soundPlayer.transform, false);
            }

            GameObject game = new GameObject("Game");
            game.AddComponent<Game>();
            Simulator.Frame();
            return game;
        }

        /// <summary>Runs one typed command; returns false on quit.</summary>
        public static bool Command(string line)
        {
            string[] args = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (args.Length == 0) return true;
            switch (args[0])
            {
                case "quit":
                    return false;
                case "screen":
                    Console.WriteLine(Simulator.Screen());
                    return true;
                case "closebanner":
                    if (!AndroidBridge.CloseBanner()) Console.WriteLine("no banner shows");
                    return true;
                case "wait" when args.Length == 2 && TryNumber(args[1], out float seconds):
                    Simulator.Run(seconds);
                    return true;
                case "click" when args.Length == 2:
                    Report(Find(args[1]), go => Simulator.Click(go));
                    return true;
                case "drag" when args.Length == 3 || args.Length == 4 && TryNumber(args[3], out _):
                    GameObject target = Find(args[2]);
                    float rub = args.Length == 4 && TryNumber(args[3], out float r) ? r : 0f;
                    if (target != null) Report(Find(args[1]), go => Simulator.Drag(go, target, rub));
                    return true;
                case "swipe" when args.Length == 4 && TryNumber(args[2], out float dx) && TryNumber(args[3], out float dy):
                    Report(Find(args[1]), go => Simulator.Swipe(go, dx, dy));
                    return true;
                case "hold" when args.Length == 3 && TryNumber(args[2], out float hold):
                    Report(Find(args[1]), go => Simulator.Hold(go, hold));
                    return true;
                default:
                    Console.WriteLine($"unknown command: {line.Trim()} (click PATH, drag PATH TARGET_PATH [SECONDS], swipe PATH DX DY, hold PATH SECONDS, closebanner, wait SECONDS, screen, quit)");
                    return true;
            }
        }

        public static void Main(string[] args)
        {
            Boot();
            string line;
            while ((line = Console.ReadLine()) != null && Command(line)) { }
        }

        private static GameObject Find(string path)
        {
            GameObject go = Simulator.FindPath(path);
            if (go == null) Console.WriteLine($"no such object: {path}");
            return go;
        }

        private static void Report(GameObject go, Func<GameObject, bool> input)
        {
            if (go != null && !input(go)) Console.WriteLine($"not active: {go.name}");
        }

        private static bool TryNumber(string s, out float value)
        {
            return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }
    }
}
