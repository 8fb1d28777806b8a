// Stand-in for Unity's Animator, AnimatorStateInfo, StateMachineBehaviour and AnimationClip (engine host): parameters by name and a current state set by Play or a trigger whose time runs in scaled game time, one second a play (no clips); no state machine.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length = 1;
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public struct AnimatorStateInfo
    {
        public int shortNameHash;
        public float normalizedTime;
        public bool IsName(string name) => Animator.StringToHash(name) == shortNameHash;
    }

    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4 }

    public class AnimatorControllerParameter
    {
        public string name;
        public int nameHash;
        public AnimatorControllerParameterType type;
    }

    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        readonly Dictionary<int, object> values = new Dictionary<int, object>();
        string state = "";
        float stateTime, lastTime;

        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name) h = (h ^ c) * 16777619;
            names[(int)h] = name;
            return (int)h;
        }

        void Advance()
        {
            if (enabled && gameObject.activeInHierarchy) stateTime += Time.time - lastTime;
            lastTime = Time.time;
        }

        public void Play(string stateName) { state = stateName; stateTime = 0; lastTime = Time.time; }

        /// <summary>
        /// The layerIndex argument is ignored, so every layer reports the one shared state.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Advance();
            return new AnimatorStateInfo { shortNameHash = StringToHash(state), normalizedTime = stateTime };
        }

        public AnimatorControllerParameter[] parameters => values.Select(p => new AnimatorControllerParameter { name = names[p.Key], nameHash = p.Key,
            type = p.Value is int ? AnimatorControllerParameterType.Int : p.Value is float ? AnimatorControllerParameterType.Float : AnimatorControllerParameterType.Bool }).ToArray();

        T Get<T>(int id) => values.TryGetValue(id, out var v) ? (T)v : default;
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        /// <summary>
        /// The trigger stays true and at once starts a state of the same name, unlike Unity, where
        /// a transition in the controller consumes and resets it.
        /// </summary>
        public void SetTrigger(int id) { values[id] = true; Play(names[id]); }
        public void SetBool(string name, bool value) => values[StringToHash(name)] = value;
        public bool GetBool(int id) => Get<bool>(id);
        public float GetFloat(int id) => Get<float>(id);
        public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
        public void SetInteger(int id, int value) => values[id] = value;
        public int GetInteger(int id) => Get<int>(id);
    }
}
