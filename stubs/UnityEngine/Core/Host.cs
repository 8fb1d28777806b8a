// Stand-in for the Unity engine's player loop (engine host): frames, message order, builders of scenes and prefabs, input feed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal sealed class SceneData { public string name; public bool loaded; }

    public static class Host
    {
        public static event Action Updating;
        public static float FrameTime = 1f / 30f;
        public static string DataPath = FindDataPath();
        public static string PersistentDataPath = Environment.GetEnvironmentVariable("PROGRAM_DATA") ?? Path.Combine(Directory.GetCurrentDirectory(), "savedata");

        internal sealed class Build { public readonly List<GameObject> made = new List<GameObject>(); public bool asset; public SceneData scene; }

        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>(), startQueue = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<(int frame, double due, Action run)> later = new List<(int, double, Action)>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly Stack<Build> builds = new Stack<Build>();
        internal static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        internal static SceneData active = new SceneData { name = "", loaded = true };
        internal static readonly SceneData Ddol = new SceneData { name = "DontDestroyOnLoad", loaded = true };
        internal static readonly List<SceneData> loaded = new List<SceneData> { active };
        static bool dirty;

        public static IEnumerable<GameObject> Objects => all.Where(g => !g.destroyed).ToArray();

        public static void RegisterScene(string name, Action build) => sceneBuilders[name] = build;
        public static void RegisterPrefab(string path, Func<GameObject> build) => prefabBuilders[path] = build;
        public static GameObject Prefab(Func<GameObject> build) => Building(new Build { asset = true }, build);

        public static void PointerDown(Vector2 screen) { Input.mouse = screen; Input.held = Input.down = true; }
        public static void PointerMove(Vector2 screen) => Input.mouse = screen;
        public static void PointerUp(Vector2 screen) { Input.mouse = screen; Input.held = false; Input.up = true; }
        public static void PressKey(KeyCode key) => Input.keys.Add(key);
        static bool quit;
        public static void ApplicationQuit()
        {
            if (quit) return;
            quit = true;
            Console.Out.WriteLine("[app] quit");
            Broadcast(m => m.OnApplicationQuit, null);
            foreach (var g in all.ToArray()) if (!g.destroyed && g.transform.parentT == null) DestroyNow(g);
        }

        public static void Run(float seconds) { for (int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4); n > 0; n--) Frame(); }

        /// <summary>
        /// Each frame advances both clocks by the fixed FrameTime, with the game clock scaled by
        /// Time.timeScale, unlike Unity, where the step follows real elapsed time. FixedUpdate is
        /// never sent, since only the Update and LateUpdate delegates are called here, while Unity
        /// calls FixedUpdate on its fixed timestep.
        /// </summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.ut += FrameTime;
            Time.t += Time.deltaTime;
            SceneManager.Process();
            RunStarts();
            Physics2D.Triggers();
            Physics2D.Pointer();
            int n = behaviours.Count;
            for (int i = 0; i < n; i++) { var b = behaviours[i]; if (b.update != null && b.started && b.on && b.go.live && !b.destroyed) Call(b.update); }
            RunInvokes();
            RunRoutines(false);
            if (Updating != null) foreach (Action a in Updating.GetInvocationList()) Call(a);
            RunLater();
            n = behaviours.Count;
            for (int i = 0; i < n; i++) { var b = behaviours[i]; if (b.lateUpdate != null && b.started && b.on && b.go.live && !b.destroyed) Call(b.lateUpdate); }
            RunRoutines(true);
            var due = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (var o in due) DestroyNow(o);
            routines.RemoveAll(c => c.done);
            if (dirty)
            {
                dirty = false;
                all.RemoveAll(g => g.destroyed);
                behaviours.RemoveAll(b => b.destroyed);
                Physics2D.Compact();
            }
            Input.down = Input.up = false;
            Input.keys.Clear();
        }

        static string FindDataPath()
        {
            for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "src", "Game"))) return d.FullName + "/src";
            return Directory.GetCurrentDirectory() + "/src";
        }

        internal static bool IsBuilding => builds.Count > 0;

        internal static void Register(GameObject g)
        {
            if (builds.Count > 0) { var b = builds.Peek(); b.made.Add(g); g.deferred = true; g.asset = b.asset; g.sceneData = b.scene; }
            else g.sceneData = active;
            if (!g.asset) all.Add(g);
        }

        static GameObject Building(Build b, Func<GameObject> build)
        {
            builds.Push(b);
            GameObject r;
            try { r = build(); } finally { builds.Pop(); }
            if (b.asset) return r;
            foreach (var g in b.made) g.deferred = false;
            foreach (var g in b.made)
                foreach (var c in g.comps.ToArray()) { if (!g.live || g.destroyed) break; c.Activate(); }
            return r;
        }

        internal static void LoadNow(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var g in all.ToArray()) if (!g.destroyed && g.transform.parentT == null && g.sceneData != Ddol) DestroyNow(g);
                foreach (var s in loaded) s.loaded = false;
                loaded.Clear();
            }
            var sd = new SceneData { name = name, loaded = true };
            loaded.Add(sd);
            if (mode == LoadSceneMode.Single) active = sd;
            Console.Out.WriteLine("[scene] loaded " + name);
            // A scene name that was never registered throws KeyNotFoundException from the
            // dictionary lookup, whereas Unity logs an error for a scene that is not in the build
            // and does not throw.
            Building(new Build { scene = sd }, () => { sceneBuilders[name](); return null; });
        }

        // Recomputes activeInHierarchy below g after a change and sends Awake/OnEnable or OnDisable where it changed.
        internal static void Refresh(GameObject g)
        {
            var p = g.transform.parentT;
            bool pa = p == null || p.go.activeH;
            if ((g.self && pa) == g.activeH) return;
            var changed = new List<GameObject>();
            Collect(g, pa, changed);
            foreach (var x in changed)
            {
                if (x.deferred || x.destroyed) continue;
                bool now = x.activeH;
                foreach (var c in x.comps.ToArray()) { if (x.activeH != now) break; if (now) c.Activate(); else c.Deactivate(); }
            }
        }

        static void Collect(GameObject g, bool parentActive, List<GameObject> changed)
        {
            bool now = parentActive && g.self;
            if (now != g.activeH) { g.activeH = now; changed.Add(g); }
            foreach (var c in g.transform.children) Collect(c.go, now, changed);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            dirty = true;
            if (o is GameObject g)
            {
                var tree = new List<GameObject>();
                Subtree(g, tree);
                foreach (var x in tree) if (x.live) foreach (var c in x.comps.ToArray()) c.Deactivate();
                foreach (var x in tree)
                {
                    foreach (var c in x.comps.ToArray()) { c.Destroyed(); c.destroyed = true; }
                    x.destroyed = true;
                    x.activeH = false;
                }
                g.transform.parentT?.children.Remove(g.transform);
            }
            else if (o is Component c)
            {
                if (c.go.live) c.Deactivate();
                c.Destroyed();
                c.destroyed = true;
                c.go.comps.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Subtree(GameObject g, List<GameObject> list) { list.Add(g); foreach (var c in g.transform.children) Subtree(c.go, list); }

        static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                var q = startQueue.ToArray();
                startQueue.Clear();
                foreach (var b in q)
                    if (!b.started && !b.destroyed && b.on && b.go.live)
                    {
                        b.started = true;
                        if (Send(b, b.msg.Start) is IEnumerator e) b.StartCoroutine(e);
                    }
            }
        }

        static void RunInvokes()
        {
            if (invokes.Count == 0) return;
            foreach (var i in invokes.ToArray())
                if (Time.t >= i.at && invokes.Remove(i)) Send(i.owner, Messages.Method(i.owner.GetType(), i.method));
        }

        // The outside services (PlayFab, ads, billing) answer here: on a later frame, once that much unscaled time has passed.
        internal static void Later(float seconds, Action run) => later.Add((Time.frameCount, Time.ut + seconds, run));

        static void RunLater()
        {
            foreach (var l in later.ToArray())
                if (l.frame < Time.frameCount && l.due <= Time.ut && later.Remove(l)) Call(l.run);
        }

        static void RunRoutines(bool endOfFrame)
        {
            int n = routines.Count;
            for (int i = 0; i < n; i++)
            {
                var c = routines[i];
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.go.activeH) { c.done = true; continue; }
                if (endOfFrame != c.wait is WaitForEndOfFrame || !endOfFrame && c.frame == Time.frameCount) continue;
                bool ready = c.wait switch
                {
                    WaitForSeconds _ => Time.t >= c.until,
                    Coroutine o => o.done,
                    AsyncOperation op => op.isDone,
                    _ => true
                };
                if (ready) Step(c);
            }
        }

        internal static void Step(Coroutine c)
        {
            c.frame = Time.frameCount;
            while (!c.done)
            {
                var e = c.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); c.done = true; return; }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                var y = e.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.wait = y;
                if (y is WaitForSeconds w) c.until = Time.t + w.seconds;
                return;
            }
        }

        static void Broadcast(Func<Messages, MethodInfo> pick, object arg)
        {
            foreach (var b in behaviours.ToArray()) if (!b.destroyed && b.go.live) Send(b, pick(b.msg), arg);
        }

        internal static object Send(Object target, MethodInfo m, object arg = null)
        {
            if (m == null) return null;
            try { return m.Invoke(target, arg == null ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return null;
        }

        internal static void Call(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
