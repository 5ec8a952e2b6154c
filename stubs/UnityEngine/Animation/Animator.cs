// Stand-in for Unity's scripting API: Animator. It keeps the state it is told to play; no clip is sampled.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        internal readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { m_bools[name] = value; }

        internal readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) { m_floats[name] = value; }


        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        internal string m_state;
        internal float m_normalizedTime;

        public void Play(string stateName) { Play(stateName, -1, 0f); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_state = stateName;
            m_normalizedTime = normalizedTime;
        }

        internal readonly HashSet<string> m_triggers = new HashSet<string>();

        public void SetTrigger(string name) { m_triggers.Add(name); }

        /// <summary>Goes to the state at once: nothing is blended here.</summary>
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(m_state); }
    }
}
