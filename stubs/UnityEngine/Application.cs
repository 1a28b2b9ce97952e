// Stand-in for the Unity engine: application, device, player prefs and scene loading.
using System;
using System.Collections.Generic;
using System.IO;
using StandIn;

namespace UnityEngine
{
    /// <summary>
    /// OpenURL, Quit and CaptureScreenshot only write a line to Engine.Out (Quit also sets
    /// Engine.quit); Unity opens the URL, quits or writes the file.
    /// </summary>
    public static class Application
    {
        public static string bundleIdentifier { get; set; } = "";
        public static string dataPath => Path.Combine(Environment.CurrentDirectory, "Assets");
        public static void OpenURL(string url) => Engine.Out.WriteLine("Opening URL: " + url);
        public static void Quit() { Engine.Out.WriteLine("Application quit"); Engine.quit = true; }
        public static void CaptureScreenshot(string filename, int superSize) => Engine.Out.WriteLine("Screenshot: " + filename);
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get; set; }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Held in memory only, unlike Unity's PlayerPrefs, which persist between runs.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteKey(string key) => values.Remove(key);
    }

    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        internal int buildIndex, frames;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Over a few frames the current scene's objects are destroyed and the registered scene is built.
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Engine.loading = new AsyncOperation { buildIndex = sceneBuildIndex };
    }
}
