// Stand-in for Unity's MonoBehaviour, ScriptableObject, coroutines and yield instructions (engine host): messages by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, enabledCalled, started;
        internal Messages msg;
        internal Action update, lateUpdate;

        internal override void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                msg = Messages.Of(GetType());
                if (msg.Update != null) update = (Action)Delegate.CreateDelegate(typeof(Action), this, msg.Update);
                if (msg.LateUpdate != null) lateUpdate = (Action)Delegate.CreateDelegate(typeof(Action), this, msg.LateUpdate);
                Host.behaviours.Add(this);
                Host.Send(this, msg.Awake);
                if (destroyed || !go.live) return;
            }
            if (on && !enabledCalled)
            {
                enabledCalled = true;
                Host.Send(this, msg.OnEnable);
                if (!started) Host.startQueue.Add(this);
            }
        }

        internal override void Deactivate()
        {
            if (!go.activeH) StopAllCoroutines();
            if (!enabledCalled) return;
            enabledCalled = false;
            Host.Send(this, msg.OnDisable);
        }

        internal override void EnabledChanged()
        {
            if (!awoken || !go.live) return;
            if (on) Activate(); else Deactivate();
        }

        internal override void Destroyed()
        {
            StopAllCoroutines();
            Host.invokes.RemoveAll(i => i.owner == this);
            if (awoken) Host.Send(this, msg.OnDestroy);
        }

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Messages.Method(GetType(), methodName).Invoke(this, null));
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeH)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this };
            c.stack.Push(routine);
            Host.routines.Add(c);
            Host.Step(c);
            return c;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopAllCoroutines() { foreach (var c in Host.routines) if (c.owner == this) c.done = true; }

        /// <summary>
        /// A method name the type does not declare gets a null MethodInfo, which Host.Send ignores,
        /// so the call silently does nothing, unlike Unity, which logs an error that the invoked
        /// method couldn't be called.
        /// </summary>
        public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Time.t + time));
        public void CancelInvoke(string methodName) => Host.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            var o = (ScriptableObject)Activator.CreateInstance(type, true);
            o.name = "";
            var m = Messages.Of(type);
            // An exception thrown in Awake or OnEnable reaches the caller wrapped in a
            // TargetInvocationException, unlike Unity, which logs exceptions from these messages
            // instead of throwing them.
            m.Awake?.Invoke(o, null);
            m.OnEnable?.Invoke(o, null);
            return o;
        }
    }

    // The messages a type answers, found once per type (any access level, most derived first).
    internal sealed class Messages
    {
        static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnTriggerEnter2D, OnTriggerExit2D,
            OnMouseDown, OnMouseUp, OnMouseDrag, OnApplicationQuit;

        public static Messages Of(Type t)
        {
            if (cache.TryGetValue(t, out var m)) return m;
            m = new Messages();
            foreach (var f in typeof(Messages).GetFields())
            {
                var arg = f.Name.StartsWith("OnTrigger") ? typeof(Collider2D) : null;
                f.SetValue(m, Find(t, f.Name, arg));
            }
            return cache[t] = m;
        }

        static MethodInfo Find(Type t, string name, Type arg)
        {
            for (; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                var m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, arg == null ? Type.EmptyTypes : new[] { arg }, null);
                if (m != null) return m;
            }
            return null;
        }

        public static MethodInfo Method(Type t, string name)
        {
            if (!methods.TryGetValue((t, name), out var m)) methods[(t, name)] = m = Find(t, name, null);
            return m;
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) => this.seconds = seconds; }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double until;
        internal bool done;
        internal int frame;
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
        public override bool keepWaiting => !predicate();
    }
}
