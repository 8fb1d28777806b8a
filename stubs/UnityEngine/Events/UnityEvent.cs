// Stand-in for Unity's UnityEngine.Events.UnityAction and UnityEvent (engine host): listener lists invoked in order; those
// added while a scene or prefab is built stand for the editor-wired (persistent) ones and are copied to clones.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        List<Delegate> persistent = new List<Delegate>();
        [NonSerialized] List<Delegate> calls;
        protected List<Delegate> Calls => calls ??= new List<Delegate>();
        protected void Add(Delegate call) => (Host.IsBuilding ? persistent : Calls).Add(call);
        protected Delegate[] All => persistent.Concat(Calls).ToArray();
        public void RemoveAllListeners() => Calls.Clear();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Calls.Remove(call);
        public void Invoke() { foreach (UnityAction l in All) l(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> l in All) l(arg0); }
    }
}
