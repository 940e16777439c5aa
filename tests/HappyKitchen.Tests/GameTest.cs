using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HappyKitchen.Tests
{
    /// <summary>Boots the game as the player does, on a fresh phone folder, and drives it with the player's commands.</summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string Device = Path.Combine(Path.GetTempPath(), "happykitchen-test-" + Guid.NewGuid().ToString("N"));

        /// <summary>Boots the game; unless the test is about the first-run guide, the guide is already done (saved "Guide").</summary>
        protected GameTest(bool guideDone = true)
        {
            Player.Program.Boot(Device);
            if (!guideDone) return;
            PlayerPrefs.SetInt("Guide", 6);
            Restart();
        }

        /// <summary>Starts the game again on the same phone folder (what was saved stays).</summary>
        protected void Restart() => Player.Program.Boot(Device);

        protected static void Do(params string[] commands)
        {
            foreach (string command in commands) Player.Program.Command(command);
        }

        protected static GameObject Find(string path) => Simulator.FindPath(path);

        protected static bool Shown(string path) => Find(path) is GameObject go && go.activeInHierarchy;

        public void Dispose()
        {
            Simulator.Reset();
            if (Directory.Exists(Device)) Directory.Delete(Device, true);
        }
    }
}
