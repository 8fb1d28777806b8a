// Stand-in for Unity's UnityEngine.JsonUtility (engine host): JSON over public and [SerializeField] instance fields of [Serializable] types, nested objects, arrays and List<T>, enums as numbers (Unity's serializer rules).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }, pretty = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, WriteIndented = true, IndentSize = 4 };
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var sb = new StringBuilder();
            // Any type is written at the top, so an array, list or primitive gives a JSON array or
            // value, unlike Unity's JsonUtility, which only takes a plain class or struct at the
            // top level.
            Write(sb, obj, obj.GetType());
            if (!prettyPrint) return sb.ToString();
            using var doc = JsonDocument.Parse(sb.ToString());
            return JsonSerializer.Serialize(doc.RootElement, pretty);
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type) => string.IsNullOrEmpty(json) ? null : Read(Parse(json), type, null);

        static JsonElement Parse(string json)
        {
            using var doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            return doc.RootElement.Clone();
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            var chain = new List<Type>();
            for (var b = t; b != null && b != typeof(object) && b != typeof(ValueType); b = b.BaseType) chain.Insert(0, b);
            foreach (var b in chain)
                foreach (var f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializable(f.FieldType, true))
                        yield return f;
        }

        static Type Element(Type t) => t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        static bool Serializable(Type t, bool allowList)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            var e = Element(t);
            if (e != null) return allowList && Serializable(e, false);
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t) && t != typeof(object);
        }

        static void Write(StringBuilder sb, object v, Type t)
        {
            if (t == typeof(string)) sb.Append(JsonSerializer.Serialize((string)v ?? "", plain));
            else if (t == typeof(bool)) sb.Append((bool)v ? "true" : "false");
            else if (t.IsEnum) sb.Append(Convert.ToInt64(v));
            else if (t.IsPrimitive) sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture));
            else if (Element(t) is Type et)
            {
                sb.Append('[');
                if (v != null) { bool first = true; foreach (var x in (IList)v) { if (!first) sb.Append(','); first = false; Write(sb, x, et); } }
                sb.Append(']');
            }
            else
            {
                v ??= Activator.CreateInstance(t, true);
                sb.Append('{');
                bool first = true;
                foreach (var f in Fields(t))
                {
                    if (!first) sb.Append(',');
                    first = false;
                    sb.Append('"').Append(f.Name).Append("\":");
                    Write(sb, f.GetValue(v), f.FieldType);
                }
                sb.Append('}');
            }
        }

        static object Read(JsonElement e, Type t, object existing)
        {
            if (e.ValueKind == JsonValueKind.Null) return existing;
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0;
            if (t.IsEnum) return Enum.ToObject(t, e.GetInt64());
            if (t.IsPrimitive) return Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
            if (Element(t) is Type et)
            {
                var items = new List<object>();
                foreach (var x in e.EnumerateArray()) items.Add(Read(x, et, null));
                IList list = t.IsArray ? Array.CreateInstance(et, items.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Count; i++) if (t.IsArray) list[i] = items[i]; else list.Add(items[i]);
                return list;
            }
            var obj = existing ?? Activator.CreateInstance(t, true);
            var fields = new Dictionary<string, FieldInfo>();
            foreach (var f in Fields(t)) fields[f.Name] = f;
            foreach (var p in e.EnumerateObject())
                if (fields.TryGetValue(p.Name, out var f)) f.SetValue(obj, Read(p.Value, f.FieldType, f.GetValue(obj)));
            return obj;
        }
    }
}
