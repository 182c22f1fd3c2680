// Stand-in for the Unity engine (not Unity's code): time, screen, input, camera, logging, player prefs and
// resources with Unity's names. The device (Example/) feeds the input through the members marked "stand-in only".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Stand-in only: every frame lasts 1/60 s.</summary>
        public const float frameTime = 1f / 60f;

        internal static double timeAsDouble;
        internal static double realtimeAsDouble;
        private static float scale = 1f;

        public static float timeScale { get => scale; set => scale = Mathf.Max(0f, value); }
        public static float deltaTime { get; private set; } = frameTime;
        public static float time => (float)timeAsDouble;
        public static float unscaledTime => (float)realtimeAsDouble;
        public static float realtimeSinceStartup => (float)realtimeAsDouble;
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            deltaTime = frameTime * scale;
            timeAsDouble += deltaTime;
            realtimeAsDouble += frameTime;
        }

        internal static void Reset()
        {
            timeAsDouble = realtimeAsDouble = 0;
            frameCount = 0;
            scale = 1f;
            deltaTime = frameTime;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed portrait size in this stub, unlike Unity, where Screen.width and height follow the
        /// actual window or display.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    /// <summary>
    /// Only some of Unity's languages, and their numeric values differ from Unity's, so casting one
    /// to int does not give Unity's number.
    /// </summary>
    public enum SystemLanguage
    {
        Belarusian,
        Chinese,
        ChineseSimplified,
        ChineseTraditional,
        English,
        French,
        German,
        Italian,
        Portuguese,
        Russian,
        Spanish,
        Ukrainian,
        Unknown
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        /// <summary>
        /// Stored only in this stub: frames advance by Time.frameTime whatever it holds, whereas
        /// Unity paces frames by it.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Stand-in: the language of the process's UI culture.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                var culture = CultureInfo.CurrentUICulture;
                switch (culture.TwoLetterISOLanguageName)
                {
                    case "be": return SystemLanguage.Belarusian;
                    case "en": return SystemLanguage.English;
                    case "fr": return SystemLanguage.French;
                    case "de": return SystemLanguage.German;
                    case "it": return SystemLanguage.Italian;
                    case "pt": return SystemLanguage.Portuguese;
                    case "ru": return SystemLanguage.Russian;
                    case "es": return SystemLanguage.Spanish;
                    case "uk": return SystemLanguage.Ukrainian;
                    case "zh": return culture.Name.Contains("Hant") || culture.Name.EndsWith("TW") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                }
                return SystemLanguage.Unknown;
            }
        }

        internal static void Log(LogType type, string message, string stackTrace = "")
        {
            Console.WriteLine(type == LogType.Log ? message : type + ": " + message + (type == LogType.Exception ? "\n" + stackTrace : ""));
            logMessageReceived?.Invoke(message, stackTrace, type);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Application.Log(LogType.Log, message?.ToString());
        public static void LogWarning(object message) => Application.Log(LogType.Warning, message?.ToString());
        public static void LogError(object message) => Application.Log(LogType.Error, message?.ToString());
        public static void LogException(Exception exception) => Application.Log(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);
    }

    /// <summary>Stand-in: kept in memory; once given a file (<see cref="UseFile"/>), read from it and written to it by Save.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private static string file;

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();

        /// <summary>Writes every value to the file, one a line: its type, key and value, escaped.</summary>
        public static void Save()
        {
            if (file == null)
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllLines(file, values.Select(p => string.Join("\t", p.Value is int ? "int" : p.Value is float ? "float" : "string",
                Uri.EscapeDataString(p.Key), Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture)))));
        }

        /// <summary>Stand-in only: the file the values are kept in between launches, read at once; a missing file is a first launch.</summary>
        public static void UseFile(string path)
        {
            file = path;
            values.Clear();
            if (!File.Exists(path))
                return;
            foreach (var fields in File.ReadAllLines(path).Select(l => l.Split('\t')))
            {
                var value = Uri.UnescapeDataString(fields[2]);
                values[Uri.UnescapeDataString(fields[1])] = fields[0] == "int" ? int.Parse(value, CultureInfo.InvariantCulture)
                    : fields[0] == "float" ? float.Parse(value, CultureInfo.InvariantCulture) : (object)value;
            }
        }
    }

    public sealed class TextAsset : Object
    {
        internal TextAsset(byte[] bytes) { this.bytes = bytes; }

        public byte[] bytes { get; }
        public string text => Encoding.UTF8.GetString(bytes);
    }

    /// <summary>Stand-in: Resources/&lt;path&gt;.* is read from the build output, where the game's project copies src/Resources.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            var file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            // Only TextAsset loads in this stub, and every other type gives null, unlike Unity,
            // which also loads sprites, clips and other assets.
            if (file == null || typeof(T) != typeof(TextAsset))
                return null;
            return (T)(Object)new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, which frees the asset's memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow
    }

    public static class Input
    {
        private static bool requestedDown, down, wasDown;
        private static HashSet<KeyCode> requestedKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Only button 0 ever reads as pressed in this stub; Unity also reports the right and
        /// middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down && !wasDown;
        public static bool GetMouseButton(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && !down && wasDown;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        /// <summary>Stand-in only: the device's pointer for the next frame (screen pixels, y up).</summary>
        public static void SetPointer(Vector2 position, bool pressed)
        {
            mousePosition = position;
            requestedDown = pressed;
        }

        /// <summary>Stand-in only: the key is down during the next frame.</summary>
        public static void PressKey(KeyCode key) => requestedKeys.Add(key);

        internal static void BeginFrame()
        {
            wasDown = down;
            down = requestedDown;
            keys = requestedKeys;
            requestedKeys = new HashSet<KeyCode>();
        }

        internal static void Reset()
        {
            requestedDown = down = wasDown = false;
            mousePosition = Vector3.zero;
            requestedKeys.Clear();
            keys.Clear();
        }
    }

    /// <summary>Stand-in: an orthographic camera over the portrait screen.</summary>
    public sealed class Camera : Behaviour
    {
        [SerializeField]
        private float m_OrthographicSize = 5f;

        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }

        /// <summary>
        /// Gives the first enabled camera in this stub, unlike Unity, which returns the first
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled);

        private float PixelsPerUnit => Screen.height / (2f * m_OrthographicSize);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var offset = position - transform.position;
            return new Vector3(offset.x * PixelsPerUnit + Screen.width / 2f, offset.y * PixelsPerUnit + Screen.height / 2f, offset.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var camera = transform.position;
            return new Vector3((position.x - Screen.width / 2f) / PixelsPerUnit + camera.x, (position.y - Screen.height / 2f) / PixelsPerUnit + camera.y, camera.z + position.z);
        }
    }
}
