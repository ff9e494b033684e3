// Stand-in for the Unity engine (UnityEngine): time, logging, saved preferences, the application and its scenes, the screen and movies.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; private set; }

        internal static void Advance(float frame)
        {
            frameCount++;
            unscaledDeltaTime = frame;
            unscaledTime += frame;
            deltaTime = frame * timeScale;
            time += deltaTime;
        }
        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = 0;
            frameCount = 0; timeScale = 1; fixedDeltaTime = 0.02f;
        }
    }

    public static class Debug
    {
        static void Write(string level, object message)
        {
            string text = (level + (message == null ? "Null" : message.ToString())).Replace("\r", "").Replace("\n", " | ");
            Console.Out.WriteLine(text);
        }
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogException(Exception exception)
        {
            Write("Exception: ", exception.GetType().Name + ": " + exception.Message + " " + exception.StackTrace);
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static bool dirty;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                return values;
            }
        }
        static void Set(string key, object value) { Values[key] = JsonSerializer.SerializeToElement(value); dirty = true; }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? (int)e.GetDouble() : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }
        public static void DeleteAll() { Values.Clear(); dirty = true; }
        public static void Save() { dirty = true; Flush(); }

        /// <summary>
        /// Engine runs this at the end of every frame, so changes reach the file within a frame;
        /// Unity writes PlayerPrefs to disk only on Save or when the application quits.
        /// </summary>
        internal static void Flush()
        {
            if (!dirty) return;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
            dirty = false;
        }
        internal static void Forget() { Flush(); values = null; }
    }

    public enum RuntimePlatform { WindowsEditor = 7, Android = 11 }

    public static class Application
    {
        /// <summary>
        /// Always Android in this stub, whereas Unity reports the platform actually running, so
        /// platform checks always take the Android branch.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string persistentDataPath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                return string.IsNullOrEmpty(env) ? Path.Combine(AppContext.BaseDirectory, "save") : env;
            }
        }
        public static AsyncOperation LoadLevelAsync(string name)
        {
            Engine.pendingScene = name;
            return Engine.pendingOperation = new AsyncOperation();
        }
        public static void Quit() { Debug.Log("Application.Quit"); Driver.quit = true; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 here; Unity gives the real screen or window size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum FullScreenMovieControlMode { CancelOnInput, Hidden }

    public static class Handheld
    {
        // There is no video device: the movie is only logged.
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Debug.Log("Handheld.PlayFullScreenMovie " + path + " " + controlMode);
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
