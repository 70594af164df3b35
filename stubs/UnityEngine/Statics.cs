// Stand-in for the engine's static services: Time, Input, Screen, QualitySettings, Application,
// Debug and SceneManager.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class Input
    {
        private static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        internal static void Set(string name, bool pressed)
        {
            if (pressed == held.Contains(name)) return;
            if (pressed) { held.Add(name); down.Add(name); }
            else { held.Remove(name); up.Add(name); }
        }
        internal static void EndFrame() { down.Clear(); up.Clear(); }
        internal static void Clear() { held.Clear(); EndFrame(); axes.Clear(); }

        public static bool GetButton(string buttonName) { return held.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return up.Contains(buttonName); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; set; }
        public static Resolution[] resolutions { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        internal static void Reset()
        {
            SetResolution(1920, 1080, true);
            resolutions = new[]
            {
                new Resolution { width = 1280, height = 720, refreshRate = 60 },
                new Resolution { width = 1680, height = 1050, refreshRate = 60 },
                new Resolution { width = 1920, height = 1080, refreshRate = 60 },
            };
        }

        static Screen() { Reset(); }
    }

    public static class QualitySettings
    {
        private static int level = 3;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
        public static int GetQualityLevel() { return level; }
    }

    public static class Application
    {
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static string streamingAssetsPath { get { return System.IO.Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static string loadedLevelName { get { return EngineHost.ActiveScene; } }

        /// <summary>
        /// In this stub these only record the request.
        /// </summary>
        public static void LoadLevel(string name) { EngineHost.RequestLoad(name, null); }

        /// <summary>
        /// Only sets a flag and logs in this stub, unlike Unity, where Quit closes the running
        /// player.
        /// </summary>
        public static void Quit()
        {
            EngineHost.QuitRequested = true;
            Debug.Log("Application.Quit");
        }

        /// <summary>
        /// The address is recorded and logged but never opened in this stub, unlike Unity, which
        /// opens it in the default browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            EngineHost.OpenedUrls.Add(url);
            Debug.Log("Application.OpenURL " + url);
        }
    }

    public static class Handheld
    {
        /// <summary>
        /// Logs and returns true without showing anything in this stub, unlike Unity, which plays
        /// the movie full screen on handheld devices.
        /// </summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor)
        {
            Debug.Log("Handheld.PlayFullScreenMovie " + path);
            return true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Write("Error: " + message); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

        private static string last;
        private static int repeats;

        // The console collapses a line repeated frame after frame into a count.
        private static void Write(string line)
        {
            EngineHost.Log.Add(line);
            if (!EngineHost.Echo) return;
            if (line == last) { repeats++; return; }
            if (repeats > 0) Console.WriteLine("  (repeated " + repeats + " times)");
            Console.WriteLine(last = line);
            repeats = 0;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public bool isLoaded { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// Always 1 in this stub, unlike Unity, which counts the scenes currently loaded.
        /// </summary>
        public static int sceneCount { get { return 1; } }

        public static void LoadScene(string sceneName) { EngineHost.RequestLoad(sceneName, null); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            EngineHost.RequestLoad(sceneName, op);
            return op;
        }

        public static Scene GetActiveScene() { return GetSceneByName(EngineHost.ActiveScene); }

        public static Scene GetSceneByName(string name)
        {
            return new Scene { name = name, isLoaded = name == EngineHost.ActiveScene && name != "" };
        }
    }
}
