// Stand-in for Unity's UnityEngine.Object (engine host): ids, destroyed-equals-null, Destroy, Instantiate (whole-tree clone), Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int id = ++nextId;
        string objName;
        internal bool destroyed;

        public virtual string name { get => objName; set => objName = value; }
        public int GetInstanceID() => id;
        public override bool Equals(object o) => (o is null || o is Object) && this == (Object)o;
        public override int GetHashCode() => id;

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public static void Destroy(Object obj) { if (!(obj is null)) Host.destroyQueue.Add(obj); }
        public static void DestroyImmediate(Object obj) => Host.DestroyNow(obj);
        /// <summary>
        /// Called on a child, this marks the child's root object as kept, whereas Unity only warns
        /// that DontDestroyOnLoad works for root GameObjects and leaves the object as it was.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj) => ((obj as GameObject) ?? ((Component)obj).gameObject).transform.root.gameObject.sceneData = Host.Ddol;

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => Found(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Found(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type) => Found(type).ToArray();
        static IEnumerable<Object> Found(Type type)
        {
            foreach (var g in Host.all)
            {
                if (g.destroyed || !g.live) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (var c in g.comps) if (type.IsInstanceOfType(c)) yield return c;
            }
        }

        public static Object Instantiate(Object original) => Clone(original, null, null, default);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, null, default);

        // Clones as Unity's serializer would: the whole tree of a GameObject or Component, serialized fields copied,
        // references into the tree pointed at the clones; other objects are copied shallowly.
        static Object Clone(Object original, Transform parent, Vector3? position, Quaternion rotation)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component))
            {
                var o = (Object)original.MemberwiseClone();
                o.id = ++nextId;
                o.name = original.name + "(Clone)";
                return o;
            }
            var srcRoot = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            var root = CloneTree(srcRoot, map, pairs);
            root.name = srcRoot.name + "(Clone)";
            foreach (var (s, d) in pairs) CopyFields(s, d, map);
            Transform st = srcRoot.transform, rt = root.transform;
            if (parent != null) { rt.parentT = parent; parent.children.Add(rt); }
            else { rt.position = position ?? st.position; rt.rotation = position.HasValue ? rotation : st.rotation; }
            if (Host.builds.Count == 0) foreach (var v in map.Values) if (v is GameObject g) g.deferred = false;
            Host.Refresh(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(src.name, src.transform is RectTransform) { tag = src.tag, layer = src.layer, self = src.self, activeH = false, deferred = true };
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.CopyLocal(src.transform);
            foreach (var c in src.comps)
            {
                if (c is Transform) continue;
                var d = (Component)Activator.CreateInstance(c.GetType(), true);
                d.go = g;
                if (c is Behaviour b) ((Behaviour)d).on = b.on;
                g.comps.Add(d);
                map[c] = d;
                pairs.Add((c, d));
            }
            foreach (var ch in src.transform.children)
            {
                var cg = CloneTree(ch.go, map, pairs);
                cg.transform.parentT = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly stubs = typeof(Object).Assembly;

        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool stub = t.Assembly == stubs;
                    if (f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (!stub && (f.IsInitOnly || !f.IsPublic && !f.IsDefined(typeof(SerializeField)) || !Serializable(f.FieldType))) continue;
                    list.Add(f);
                }
            return fieldCache[type] = list.ToArray();
        }

        static bool Serializable(Type t)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.Assembly == stubs || t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in Fields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v is null || v is string || v.GetType().IsValueType) return v;
            if (map.TryGetValue(v, out var m)) return m;
            if (v is Object) return v;
            if (v is Delegate d)
            {
                Delegate r = null;
                foreach (var x in d.GetInvocationList())
                    r = Delegate.Combine(r, x.Target is Object o && map.TryGetValue(o, out var nt) ? Delegate.CreateDelegate(x.GetType(), nt, x.Method) : x);
                return r;
            }
            var t = v.GetType();
            if (v is Array a)
            {
                var n = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = n;
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                map[v] = l;
                foreach (var e in (IList)v) l.Add(CopyValue(e, map));
                return l;
            }
            if ((t.Namespace ?? "").StartsWith("System")) return v is IEnumerable ? map[v] = Activator.CreateInstance(t, v) : v;
            var c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            map[v] = c;
            CopyFields(v, c, map);
            return c;
        }
    }
}
