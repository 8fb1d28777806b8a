// Stand-in for Unity's Animator, AnimatorStateInfo, StateMachineBehaviour, AnimationClip and RuntimeAnimatorController (engine host): parameters by name and a current state set by Play or a trigger whose time runs in scaled game time; no state machine.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length = 1;
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public struct AnimatorStateInfo
    {
        public int shortNameHash;
        public float normalizedTime, length;
        public bool IsName(string name) => Animator.StringToHash(name) == shortNameHash;
    }

    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        public RuntimeAnimatorController runtimeAnimatorController;
        string state = "";
        float stateTime, lastTime;
        float animSpeed = 1;

        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name) h = (h ^ c) * 16777619;
            names[(int)h] = name;
            return (int)h;
        }

        void Advance()
        {
            if (enabled && gameObject.activeInHierarchy) stateTime += (Time.time - lastTime) * animSpeed;
            lastTime = Time.time;
        }

        public float speed { get => animSpeed; set { Advance(); animSpeed = value; } }

        public void Play(string stateName) { state = stateName; stateTime = 0; lastTime = Time.time; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Advance();
            float length = 1;
            if (runtimeAnimatorController != null)
                foreach (var c in runtimeAnimatorController.animationClips) if (c != null && c.name == state) length = c.length;
            return new AnimatorStateInfo { shortNameHash = StringToHash(state), length = length, normalizedTime = length > 0 ? stateTime / length : 1 };
        }

        T Get<T>(int id) => parameters.TryGetValue(id, out var v) ? (T)v : default;
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) { parameters[id] = true; Play(names[id]); }
        public void ResetTrigger(string name) => parameters[StringToHash(name)] = false;
        public void SetBool(string name, bool value) => parameters[StringToHash(name)] = value;
        public bool GetBool(string name) => Get<bool>(StringToHash(name));
        public void SetFloat(string name, float value) => parameters[StringToHash(name)] = value;
        public float GetFloat(string name) => Get<float>(StringToHash(name));
        public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
        public void SetInteger(int id, int value) => parameters[id] = value;
        public int GetInteger(string name) => GetInteger(StringToHash(name));
        public int GetInteger(int id) => Get<int>(id);
    }
}
