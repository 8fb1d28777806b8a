// Stand-in for Unity's Resources, TextAsset and PlayerPrefs (engine host): Resources folders under Application.dataPath, prefs in a JSON file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(string file)
        {
            data = File.ReadAllBytes(file);
            name = Path.GetFileNameWithoutExtension(file);
        }
        public string text => new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF');
    }

    public static class Resources
    {
        /// <summary>
        /// Only files with these extensions are indexed, and each loads as a TextAsset; Unity's
        /// Resources also loads textures, audio and other assets from those folders.
        /// </summary>
        static readonly string[] textExtensions = { ".json", ".txt", ".bytes", ".csv", ".xml" };
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        static readonly Dictionary<string, TextAsset> texts = new Dictionary<string, TextAsset>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static SortedDictionary<string, string> index;
        static string indexed;

        // Every text file in every folder named Resources under dataPath, by its lower-case path there without extension.
        static SortedDictionary<string, string> Files
        {
            get
            {
                if (index != null && indexed == Host.DataPath) return index;
                index = new SortedDictionary<string, string>(StringComparer.Ordinal);
                indexed = Host.DataPath;
                if (!Directory.Exists(indexed)) return index;
                foreach (var dir in Directory.GetDirectories(indexed, "Resources", SearchOption.AllDirectories).OrderBy(d => d, StringComparer.Ordinal))
                    foreach (var f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                        if (textExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()))
                        {
                            var key = Path.ChangeExtension(Path.GetRelativePath(dir, f), null).Replace('\\', '/').ToLowerInvariant();
                            if (!index.ContainsKey(key)) index[key] = f;
                        }
                return index;
            }
        }

        static TextAsset Text(string file) => texts.TryGetValue(file, out var t) ? t : texts[file] = new TextAsset(file);

        static GameObject Prefab(string path)
        {
            if (!prefabs.TryGetValue(path, out var p) && Host.prefabBuilders.TryGetValue(path, out var build))
                prefabs[path] = p = Host.Prefab(build);
            return p;
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            if (cache.TryGetValue((path, type), out var o)) return o;
            Files.TryGetValue(path.ToLowerInvariant(), out var file);
            if (type == typeof(Object)) o = (Object)Prefab(path) ?? (file != null ? Text(file) : null);
            else if (type == typeof(GameObject)) o = Prefab(path);
            else if (type == typeof(TextAsset)) o = file != null ? Text(file) : null;
            else
            {
                // For any type other than Object, GameObject and TextAsset this never gives null:
                // it makes a new instance named after the last path segment, and when the path
                // maps to a text file and the type has OnLoadedFromResource(TextAsset), it passes
                // that file in; Unity gives null when no asset of the type is at the path.
                o = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)Activator.CreateInstance(type, true);
                o.name = path.Substring(path.LastIndexOf('/') + 1);
                var read = type.GetMethod("OnLoadedFromResource", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(TextAsset) }, null);
                if (file != null && read != null) read.Invoke(o, new object[] { Text(file) });
            }
            return cache[(path, type)] = o;
        }

        public static Object[] LoadAll(string path)
        {
            var dir = path.Trim('/').ToLowerInvariant();
            dir = dir.Length == 0 ? "" : dir + "/";
            var found = Files.Where(kv => kv.Key.StartsWith(dir, StringComparison.Ordinal)).Select(kv => (Object)Text(kv.Value))
                .Concat(Host.prefabBuilders.Keys.Where(k => k.ToLowerInvariant().StartsWith(dir, StringComparison.Ordinal)).OrderBy(k => k, StringComparer.Ordinal).Select(k => (Object)Prefab(k)));
            return found.ToArray();
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string loadedFrom;

        static readonly JsonSerializerOptions plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Prefs
        {
            get
            {
                var file = FilePath;
                if (prefs != null && loadedFrom == file) return prefs;
                prefs = new Dictionary<string, object>();
                loadedFrom = file;
                if (!File.Exists(file)) return prefs;
                using var doc = JsonDocument.Parse(File.ReadAllText(file));
                foreach (var p in doc.RootElement.EnumerateObject())
                    prefs[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString()
                        : p.Value.GetRawText().IndexOfAny(new[] { '.', 'e', 'E' }) >= 0 ? p.Value.GetSingle() : (object)p.Value.GetInt32();
                return prefs;
            }
        }

        /// <summary>
        /// Each set rewrites the whole file at once, unlike Unity, which holds changes in memory
        /// until Save is called or the application quits.
        /// </summary>
        static void Set(string key, object value) { Prefs[key] = value; Save(); }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Prefs.TryGetValue(key, out var v) ? v is float f ? f : v is int i ? i : defaultValue : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteAll() { Prefs.Clear(); Save(); }

        public static void Save()
        {
            var sb = new StringBuilder("{");
            foreach (var kv in Prefs.OrderBy(kv => kv.Key, StringComparer.Ordinal))
            {
                sb.Append(sb.Length > 1 ? ",\n  " : "\n  ").Append(JsonSerializer.Serialize(kv.Key, plain)).Append(": ");
                if (kv.Value is float f)
                {
                    var s = f.ToString("R", CultureInfo.InvariantCulture);
                    sb.Append(s.IndexOfAny(new[] { '.', 'E' }) >= 0 ? s : s + ".0");
                }
                else sb.Append(kv.Value is string str ? JsonSerializer.Serialize(str, plain) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
            }
            File.WriteAllText(FilePath, sb.Append(sb.Length > 1 ? "\n}\n" : "}\n").ToString());
        }
    }
}
