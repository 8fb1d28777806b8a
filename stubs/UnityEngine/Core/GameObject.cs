// Stand-in for Unity's GameObject, Component and Behaviour (engine host): components, tags, activity, lookups.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool self = true, activeH = true, deferred, asset;
        internal SceneData sceneData;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            transform = rect ? new RectTransform() : new Transform();
            transform.go = this;
            comps.Add(transform);
            Host.Register(this);
        }

        internal bool live => activeH && !deferred;
        public GameObject gameObject => this;
        public bool activeSelf => self;
        public bool activeInHierarchy => activeH && !destroyed;
        public Scene scene => new Scene { d = transform.root.go.sceneData };
        public bool CompareTag(string t) => tag == t;
        public void SetActive(bool value) { if (self == value) return; self = value; Host.Refresh(this); }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform)) return MakeRect();
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in r.types) if (GetComponent(t) == null) AddComponent(t);
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            if (live) c.Activate();
            return c;
        }

        RectTransform MakeRect()
        {
            if (transform is RectTransform rt) return rt;
            var old = transform;
            var r = new RectTransform { go = this, parentT = old.parentT };
            r.CopyLocal(old);
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = r;
            foreach (var ch in old.children) { ch.parentT = r; r.children.Add(ch); }
            comps[0] = transform = r;
            return r;
        }

        public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default; }
        public Component GetComponent(Type type) { foreach (var c in comps) if (type.IsInstanceOfType(c)) return c; return null; }
        public Component GetComponent(string type) { foreach (var c in comps) if (c.GetType().Name == type || c.GetType().FullName == type) return c; return null; }
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.comps).OfType<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.comps).OfType<T>().ToArray();
        public T GetComponentInParent<T>() => GetComponentsInParent<T>().FirstOrDefault();
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            for (var t = transform; t != null; t = t.parentT) if (includeInactive || t.go.activeH) l.AddRange(t.go.GetComponents<T>());
            return l.ToArray();
        }
        IEnumerable<GameObject> Tree(bool inactive)
        {
            if (!inactive && !activeH) yield break;
            yield return this;
            foreach (var ch in transform.children.ToArray()) foreach (var g in ch.go.Tree(inactive)) yield return g;
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var parts = name.TrimStart('/').Split('/', 2);
                foreach (var g in Host.all)
                    if (g.live && !g.destroyed && g.transform.parentT == null && g.name == parts[0])
                    {
                        var t = g.transform.Find(parts[1]);
                        if (t != null && t.go.live) return t.go;
                    }
                return null;
            }
            foreach (var g in Host.all) if (g.live && !g.destroyed && g.name == name) return g;
            return null;
        }
        /// <summary>
        /// Any string is accepted as a tag here, so an undefined tag simply finds nothing and gives
        /// null, unlike Unity, which throws a UnityException for a tag that is not defined.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Host.all.Find(g => g.live && !g.destroyed && g.tag == tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag => go.tag;
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(string type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        internal virtual void Activate() { }
        internal virtual void Deactivate() { }
        internal virtual void Destroyed() { }
    }

    public class Behaviour : Component
    {
        internal bool on = true;
        public bool enabled { get => on; set { if (on == value) return; on = value; EnabledChanged(); } }
        internal virtual void EnabledChanged() { }
    }
}
