// Stand-in for Unity's Time, Input, KeyCode, Screen, Debug, Application, SystemInfo, SystemLanguage and script attributes (engine host).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static double t, ut;
        public static float time => (float)t;
        public static float unscaledTime => (float)ut;
        public static float deltaTime { get; internal set; } = 1f / 30f;
        public static float unscaledDeltaTime { get; internal set; } = 1f / 30f;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        internal static Vector3 mouse;
        internal static bool held, down, up;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition => mouse;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
    }

    public enum KeyCode { Escape = 27, P = 112 }

    public static class Screen
    {
        /// <summary>
        /// Screen size is fixed at 1920 by 1080 here, whatever the window.
        /// </summary>
        public static int width { get; } = 1920;
        public static int height { get; } = 1080;
    }

    public static class Debug
    {
        public static bool isDebugBuild => false;
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("[warning] ", message);
        public static void LogError(object message) => Write("[error] ", message);
        public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => Write("[error] ", string.Format(format, args));
        public static void LogException(Exception e)
        {
            var lines = (e.StackTrace ?? "").Split('\n');
            var at = (Array.Find(lines, l => !l.TrimStart().StartsWith("at System.") && !l.TrimStart().StartsWith("at UnityEngine.")) ?? lines[0]).Trim();
            Write("[exception] ", e.GetType().Name + ": " + e.Message + " " + at);
        }
        /// <summary>
        /// These draw nothing and never pause here, unlike Unity's editor.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void Break() { }
        /// <summary>
        /// Every log goes to standard output on one line, with newlines turned into spaces; Unity's
        /// console keeps them.
        /// </summary>
        internal static void Write(string prefix, object message) =>
            Console.Out.WriteLine(prefix + (message?.ToString() ?? "Null").Replace("\r", "").Replace('\n', ' '));
    }

    public enum RuntimePlatform { Android = 11 }

    public static class Application
    {
        public static string dataPath => Host.DataPath;
        public static string persistentDataPath { get { Directory.CreateDirectory(Host.PersistentDataPath); return Host.PersistentDataPath; } }
        /// <summary>
        /// Platform and version are fixed values in this stub rather than read from the device and
        /// build.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string version => "1.0";
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static void Quit() => Host.ApplicationQuit();
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                // The identifier is a random value saved in the persistent folder, so deleting
                // that file gives a new one; Unity takes it from the device.
                var file = Path.Combine(Application.persistentDataPath, "DeviceId.txt");
                if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(file).Trim();
            }
        }
    }

    public enum SystemLanguage { English = 10, French = 14, German = 15, Italian = 21, Portuguese = 28, Spanish = 34 }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public readonly Type[] types; public RequireComponent(params Type[] types) => this.types = types; }
    [AttributeUsage(AttributeTargets.Field)] public abstract class PropertyAttribute : Attribute { }
    public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute(float height) { } }
    public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public sealed class MultilineAttribute : PropertyAttribute { }
}
