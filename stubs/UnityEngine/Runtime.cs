// Stand-in for the Unity engine: time, input, the application, scenes, saved settings and the log,
// as the game's scripts call them. It is not the engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    /// <summary>Waits in scaled time, so it stands still while Time.timeScale is 0.</summary>
    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float timeScale = 1;

        public static float unscaledDeltaTime => Host.FrameTime;
    }

    public static class Input
    {
        public static bool GetButtonDown(string buttonName) => Host.pressed.Contains(buttonName);
    }

    public static class Application
    {
        public static void Quit() => Host.QuitCalled = true;

        /// <summary>There is no browser: the address is printed.</summary>
        public static void OpenURL(string url)
        {
            Host.OpenedUrls.Add(url);
            Console.WriteLine("Opening " + url);
        }

        /// <summary>Writes a blank placeholder file at the end of the frame; nothing is rendered.</summary>
        public static void CaptureScreenshot(string filename, int superSize) => Host.screenshots.Add(filename);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>Kept in a small file in the working folder, so settings survive a restart.</summary>
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";

        private static Dictionary<string, int> Read() => File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key) => Read().TryGetValue(key, out var value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            var prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(FileName, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public class AsyncOperation
    {
    }

    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            Host.pendingScene = sceneBuildIndex;
            return new AsyncOperation();
        }
    }
}
