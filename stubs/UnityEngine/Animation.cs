// Stand-in for Unity's animation system (Animator and friends), not the real engine: parameters and the played state are kept; nothing animates.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    [Serializable]
    public class AnimatorControllerParameter
    {
        [SerializeField] internal string m_Name = "";
        [SerializeField] internal AnimatorControllerParameterType m_Type;
        [SerializeField] internal float m_DefaultFloat;
        [SerializeField] internal int m_DefaultInt;
        [SerializeField] internal bool m_DefaultBool;

        public string name { get { return m_Name; } }
        public int nameHash { get { return Animator.StringToHash(m_Name); } }
        public AnimatorControllerParameterType type { get { return m_Type; } }
    }

    /// <summary>The controller asset: here only its parameter list (JSON: "parameters": [{"name","type"}]).</summary>
    public class RuntimeAnimatorController : Object
    {
        [SerializeField] internal AnimatorControllerParameter[] m_Parameters = new AnimatorControllerParameter[0];
    }

    public struct AnimatorStateInfo
    {
        internal int m_Name;
        public bool IsName(string name) { return Animator.StringToHash(name) == m_Name; }
    }

    public class Animator : Behaviour
    {
        [SerializeField] private RuntimeAnimatorController m_Controller;
        private readonly Dictionary<int, object> values = new Dictionary<int, object>();
        private readonly HashSet<int> pendingTriggers = new HashSet<int>();
        private AnimatorStateInfo state;

        /// <summary>Deterministic name hash (FNV-1a; Unity uses CRC32 — only equality matters here).</summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name ?? "") h = (h ^ c) * 16777619;
                return (int)h;
            }
        }

        private AnimatorControllerParameter[] Defined { get { return m_Controller != null ? m_Controller.m_Parameters : new AnimatorControllerParameter[0]; } }
        /// <summary>Throws past the last index, as Unity does.</summary>
        public AnimatorControllerParameter GetParameter(int index) { return Defined[index]; }

        private T Get<T>(int hash, Func<AnimatorControllerParameter, T> fallback)
        {
            if (values.TryGetValue(hash, out object v) && v is T t) return t;
            AnimatorControllerParameter p = Defined.FirstOrDefault(x => x.nameHash == hash);
            return p != null ? fallback(p) : default(T);
        }

        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id) { values[id] = true; pendingTriggers.Add(id); }
        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { values[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { return Get(id, p => p.m_DefaultBool); }
        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
        public void SetFloat(int id, float value) { values[id] = value; }
        /// <summary>Damped: moves toward the value by deltaTime/dampTime of the way (all of it when dampTime is 0).</summary>
        public void SetFloat(int id, float value, float dampTime, float deltaTime) { float v = GetFloat(id); SetFloat(id, dampTime > 0f ? v + (value - v) * Mathf.Clamp01(deltaTime / dampTime) : value); }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { return Get(id, p => p.m_DefaultFloat); }
        public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
        public void SetInteger(int id, int value) { values[id] = value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
        public int GetInteger(int id) { return Get(id, p => p.m_DefaultInt); }

        public void Play(string stateName) { Play(StringToHash(stateName)); }
        public void Play(int stateNameHash) { state = new AnimatorStateInfo { m_Name = stateNameHash }; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return state; }
        public bool IsInTransition(int layerIndex) { return false; }

        /// <summary>A set trigger is consumed by the animator's next update (after Update), as a transition would consume it.</summary>
        internal override void EngineUpdate(float dt)
        {
            foreach (int id in pendingTriggers) values[id] = false;
            pendingTriggers.Clear();
        }
    }

    /// <summary>Base of state scripts; the stand-in Animator runs no state machine, so these are only called by game code.</summary>
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
        public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
    }
}
