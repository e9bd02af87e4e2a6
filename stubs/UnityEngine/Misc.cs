// Stand-in for Unity's engine (UnityEngine): time, logging, the data folder and PlayerPrefs, the screen and
// touch input, inspector attributes, scene loading and UnityEvents.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; } = 0.02f;
        public static float unscaledDeltaTime { get; internal set; } = 0.02f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Debug
    {
        // Where the log goes; the host prints it, a test may read it.
        public static Action<string> Output = Console.WriteLine;

        public static void Log(object message) => Output(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Output("Warning: " + message);
        public static void LogError(object message) { Engine.ErrorCount++; Output("Error: " + message); }
        public static void LogException(Exception e) { Engine.ErrorCount++; Output("Error: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
    }

    public static class Application
    {
        // The data folder, named by the setting TRUCKGAME_DATA; by default under the user's home.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("TRUCKGAME_DATA");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".truckgame");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        /// <summary>
        /// Quit does nothing in this stub; in a Unity player build it closes the application.
        /// </summary>
        public static void Quit() { }
    }

    // Kept in a file in the data folder, written on every change.
    public static class PlayerPrefs
    {
        static string loadedFrom;
        static Dictionary<string, string> values = new Dictionary<string, string>();

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

        static Dictionary<string, string> Values()
        {
            string path = FilePath;
            if (path != loadedFrom)
            {
                loadedFrom = path;
                values = new Dictionary<string, string>();
                if (File.Exists(path))
                    foreach (string line in File.ReadAllLines(path))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
            }
            return values;
        }

        static void Set(string key, string value)
        {
            Values()[key] = value;
            var lines = new List<string>();
            foreach (var p in values) lines.Add(p.Key + "\t" + p.Value);
            File.WriteAllLines(FilePath, lines);
        }

        public static int GetInt(string key, int defaultValue = 0) =>
            Values().TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) =>
            Values().TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values().TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, value);
        public static bool HasKey(string key) => Values().ContainsKey(key);
        /// <summary>
        /// Save does nothing here because every Set call already rewrites the whole file, unlike
        /// Unity, where changes are kept in memory until Save or a normal quit writes them to disk.
        /// </summary>
        public static void Save() { }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    // The phone's screen, in pixels: the touches the host hands in are on it.
    public static class Screen
    {
        /// <summary>
        /// In this stub the screen is always 1000 by 1000 pixels, unlike Unity, where width and
        /// height report the current window or display size.
        /// </summary>
        public static int width => 1000;
        public static int height => 1000;
    }

    // The touches of this frame, handed in by the host (the phone's touch screen).
    public static class Input
    {
        static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static void SetTouches(params Touch[] now) => touches = now ?? new Touch[0];
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    public class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        // Loads at the end of the frame: the current scene's objects are destroyed and the named scene built.
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveScene };
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0); }
    }
}
