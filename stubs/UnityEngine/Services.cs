// Stand-in for Unity's Time, Input, Debug, Application, Screen, SystemInfo and PlayerPrefs (the
// engine is absent here). Time follows the stand-in's player loop. Input holds what the host's
// commands press. Debug prints with its level. PlayerPrefs is a real key/value store kept in a JSON
// file (path from PLAYERPREFS_PATH, else beside the build output).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        /// <summary>
        /// smoothDeltaTime is simply deltaTime here, unlike Unity, which smooths it over several
        /// frames.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            frameCount++;
            deltaTime = dt * timeScale;
            time += deltaTime;
            // realtimeSinceStartup grows only by the step passed to Advance, not by wall-clock
            // time as in Unity.
            realtimeSinceStartup += dt;
        }
    }

    /// <summary>
    /// Only three keys exist in this stub, where Unity's KeyCode lists every key and button.
    /// </summary>
    public enum KeyCode { None, Escape, A }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }
        internal static void PressKey(KeyCode key) { s_Down.Add(key); }
        internal static void EndFrame() { s_Down.Clear(); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        static void Write(LogType type, string message, string stack)
        {
            Console.WriteLine(type == LogType.Log ? message : "[" + type + "] " + message);
            if (stack.Length > 0) Console.WriteLine(stack);
            Application.Report(message, stack, type);
        }
        public static void Log(object message) { Write(LogType.Log, message?.ToString() ?? "Null", ""); }
        /// <summary>
        /// The context object is ignored, whereas Unity uses it to point at the object that logged.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message?.ToString() ?? "Null", ""); }
        public static void LogError(object message) { Write(LogType.Error, message?.ToString() ?? "Null", ""); }
        public static void LogException(Exception e) { Write(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace ?? ""); }
    }

    public enum RuntimePlatform { WindowsEditor, LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void Report(string message, string stack, LogType type) { logMessageReceived?.Invoke(message, stack, type); }

        internal static bool s_QuitRequested;
        /// <summary>
        /// The platform is fixed to LinuxPlayer whatever the host runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string version { get { return Environment.GetEnvironmentVariable("APP_VERSION") ?? "1.0"; } }
        /// <summary>
        /// The build output folder serves as persistentDataPath, rather than the per-user data
        /// folder that Unity provides.
        /// </summary>
        public static string persistentDataPath { get { return AppContext.BaseDirectory; } }
        /// <summary>
        /// OpenURL only logs the URL and opens nothing.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
        /// <summary>
        /// Quit only logs and sets s_QuitRequested, where a Unity player closes.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); s_QuitRequested = true; }
    }

    public static class Screen
    {
        /// <summary>
        /// Screen size is fixed at 1080 by 1920, not read from a display.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        static bool s_Dirty;

        internal static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json"); }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var p in JObject.Parse(File.ReadAllText(FilePath)).Properties())
                        s_Values[p.Name] = p.Value.Type == JTokenType.Integer ? (object)(int)p.Value
                            : p.Value.Type == JTokenType.Float ? (object)(float)p.Value : (string)p.Value;
                return s_Values;
            }
        }

        static void Set(string key, object value) { Values[key] = value; s_Dirty = true; }
        static T Get<T>(string key, T defaultValue) { object v; return Values.TryGetValue(key, out v) && v is T t ? t : defaultValue; }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) s_Dirty = true; }
        public static void DeleteAll() { Values.Clear(); s_Dirty = true; }
        public static void Save() { s_Dirty = true; Flush(); }

        // Forgets what is in memory and reads the file again (a new run of the program).
        internal static void Reload() { s_Values = null; s_Dirty = false; }

        internal static void Flush()
        {
            if (!s_Dirty) return;
            s_Dirty = false;
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
        }

        internal static IEnumerable<KeyValuePair<string, object>> All { get { return Values; } }
    }
}
