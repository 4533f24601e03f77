// Stand-in for the Unity engine (not rebuilt): Application, Debug, Time, PlayerPrefs, Screen, SystemInfo, Input, GUI, Handheld, the Android Java bridge, attributes, UnityException.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, WindowsPlayer = 2, WindowsEditor = 7, Android = 11 }

    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public sealed class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceivedThreaded;

        /// <summary>
        /// These are fixed answers: the code always runs as on an Android phone, whatever the host
        /// is. Unity reports the platform it actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isMobilePlatform { get { return true; } }
        public static string dataPath { get { return EngineHost.DataPath; } }
        public static string persistentDataPath
        {
            get
            {
                string path = EngineHost.PersistentDataPath;
                if (!string.IsNullOrEmpty(path)) Directory.CreateDirectory(path);
                return path;
            }
        }
        public static string version { get { return EngineHost.Version; } }

        public static void OpenURL(string url) { lock (EngineHost.OpenedUrls) EngineHost.OpenedUrls.Add(url); }
        public static void Quit() { EngineHost.QuitRequested = true; }

        internal static void RaiseLog(string condition, LogType type)
        {
            LogCallback handlers = logMessageReceivedThreaded;
            if (handlers == null) return;
            string stackTrace = new StackTrace(3, false).ToString();
            foreach (LogCallback handler in handlers.GetInvocationList())
            {
                try { handler(condition, stackTrace, type); }
                catch (Exception e) { Console.Out.WriteLine("Exception in a log handler: " + e); }
            }
        }

    }

    public class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }

        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : "Error: ";
            Console.Out.WriteLine(prefix + text);
            Application.RaiseLog(text, type);
        }
    }

    public class Time
    {
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();

        public static float time { get { return (float)Engine.Time; } }
        public static float deltaTime { get { return Engine.DeltaTime; } }
        /// <summary>
        /// This is a fixed 0.02 with no setter, whereas Unity lets scripts assign fixedDeltaTime.
        /// </summary>
        public static float fixedDeltaTime { get; } = 0.02f;
        public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }
    }

    /// <summary>Kept in "playerprefs.txt" under persistentDataPath: one "key TAB type TAB value" line per key.</summary>
    public class PlayerPrefs
    {
        static Dictionary<string, KeyValuePair<char, string>> s_Values;
        static readonly object s_Lock = new object();

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        static Dictionary<string, KeyValuePair<char, string>> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, KeyValuePair<char, string>>();
                string path = FilePath;
                if (File.Exists(path))
                {
                    foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
                    {
                        string[] parts = line.Split('\t');
                        if (parts.Length != 3 || parts[1].Length != 1) continue;
                        s_Values[Unescape(parts[0])] = new KeyValuePair<char, string>(parts[1][0], Unescape(parts[2]));
                    }
                }
                return s_Values;
            }
        }

        public static bool HasKey(string key) { lock (s_Lock) return Values.ContainsKey(key); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            lock (s_Lock)
            {
                if (Values.TryGetValue(key, out var v) && v.Key == 'i' && int.TryParse(v.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
                return defaultValue;
            }
        }

        public static string GetString(string key, string defaultValue = "")
        {
            lock (s_Lock)
            {
                if (Values.TryGetValue(key, out var v) && v.Key == 's') return v.Value;
                return defaultValue;
            }
        }

        public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }

        public static void DeleteKey(string key)
        {
            lock (s_Lock)
            {
                if (Values.Remove(key)) Save();
            }
        }

        public static void Save()
        {
            lock (s_Lock)
            {
                var sb = new StringBuilder();
                foreach (var pair in Values)
                    sb.Append(Escape(pair.Key)).Append('\t').Append(pair.Value.Key).Append('\t').Append(Escape(pair.Value.Value)).Append('\n');
                File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
            }
        }

        static void Set(string key, char type, string value)
        {
            lock (s_Lock)
            {
                Values[key] = new KeyValuePair<char, string>(type, value);
                // Every SetInt, SetString and DeleteKey rewrites the file at once. Unity writes
                // its preferences only on Save or when the application quits.
                Save();
            }
        }

        internal static void ClearCache() { lock (s_Lock) s_Values = null; }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c != '\\' || i + 1 >= s.Length) { sb.Append(c); continue; }
                char n = s[++i];
                sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
            }
            return sb.ToString();
        }
    }

    public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3, Landscape = 3 }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public sealed class Screen
    {
        public static int width { get { return EngineHost.ScreenWidth; } }
        public static int height { get { return EngineHost.ScreenHeight; } }
        /// <summary>
        /// The dpi is fixed at 160, unlike Unity, which reads the real screen.
        /// </summary>
        public static float dpi { get { return 160f; } }
        /// <summary>
        /// The setters for orientation, autorotation and sleepTimeout ignore their values and have
        /// no getter. Unity stores these settings and applies them to the device.
        /// </summary>
        public static ScreenOrientation orientation { set { } }
        public static bool autorotateToPortrait { set { } }
        public static bool autorotateToLandscapeLeft { set { } }
        public static bool autorotateToLandscapeRight { set { } }
        public static int sleepTimeout { set { } }
    }

    public enum TextureFormat
    {
        Alpha8, ARGB4444, RGB24, RGBA32, ARGB32, RGB565, R16, DXT1, DXT5, RGBA4444, BGRA32, RHalf, RGHalf, RGBAHalf,
        RFloat, RGFloat, RGBAFloat, YUY2, DXT1Crunched, DXT5Crunched, PVRTC_RGB2, PVRTC_RGBA2, PVRTC_RGB4, PVRTC_RGBA4,
        ETC_RGB4, ATC_RGB4, ATC_RGBA8, EAC_R, EAC_R_SIGNED, EAC_RG, EAC_RG_SIGNED, ETC2_RGB, ETC2_RGBA1, ETC2_RGBA8,
        ASTC_RGB_4x4, ASTC_RGB_5x5, ASTC_RGB_6x6, ASTC_RGB_8x8, ASTC_RGB_10x10, ASTC_RGB_12x12,
        ASTC_RGBA_4x4, ASTC_RGBA_5x5, ASTC_RGBA_6x6, ASTC_RGBA_8x8, ASTC_RGBA_10x10, ASTC_RGBA_12x12
    }

    public sealed class SystemInfo
    {
        /// <summary>
        /// Each member answers a constant instead of reading the device, as Unity does.
        /// SupportsTextureFormat answers yes for every format.
        /// </summary>
        public static int graphicsShaderLevel { get { return 50; } }
        public static string deviceModel { get { return "StandIn Android Device"; } }
        public static string deviceUniqueIdentifier { get { return "5f3c2a9e8b7d4c1a0e6f9b2d3c4a5e6f"; } }
        public static string operatingSystem { get { return "Android OS 8.0.0 / API-26"; } }
        public static bool SupportsTextureFormat(TextureFormat format) { return true; }
    }

    public enum KeyCode { Escape = 27, C = 99, LeftControl = 306 }

    /// <summary>Nothing is ever pressed.</summary>
    public sealed class Input
    {
        public static bool GetButton(string buttonName) { return false; }
        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static float GetAxis(string axisName) { return 0f; }
    }

    public class GUI
    {
        public static void Label(Rect position, string text) { }
    }

    public enum FullScreenMovieControlMode { CancelOnInput = 2, Hidden = 3 }

    public enum FullScreenMovieScalingMode { Fill = 3 }

    public class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            EngineHost.PlayedMovies.Add(path);
            return true;
        }
    }

    /// <summary>A device without the Java plug-ins: calls do nothing and answer default values (null for a string);
    /// a Java object asked for (the activity, a system service) is a blank object of the same kind, as a device has them.</summary>
    public class AndroidJavaObject : IDisposable
    {
        // The game's auto-updater plug-in (ApkUpdate) is absent: no download starts, so its download reads as
        // finished (IsDownloadFinish) and not OK (DownloadResultOk false), and the code takes its failure path.
        static readonly Dictionary<string, object> s_Fields = new Dictionary<string, object> { { "IsDownloadFinish", true } };

        public AndroidJavaObject(string className, params object[] args) { }

        public void Call(string methodName, params object[] args) { }
        public ReturnType Call<ReturnType>(string methodName, params object[] args) { return Answer<ReturnType>(); }
        public FieldType Get<FieldType>(string fieldName) { object v; return s_Fields.TryGetValue(fieldName, out v) ? (FieldType)v : Answer<FieldType>(); }
        public FieldType GetStatic<FieldType>(string fieldName) { return Answer<FieldType>(); }
        public void Dispose() { }

        static T Answer<T>()
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject("java.lang.Object");
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.Networking
{
    /// <summary>Only here so that `using UnityEngine.Networking;` resolves; nothing in it is called.</summary>
    internal static class NamespacePlaceholder { }
}

namespace UnityEngine.Assertions
{
    /// <summary>Only here so that `using UnityEngine.Assertions;` resolves; nothing in it is called.</summary>
    internal static class NamespacePlaceholder { }
}
