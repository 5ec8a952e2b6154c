// Part of the stand-in for Unity's scripting API: Animator. No clips run: it keeps its parameters
// and the state last played.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();

        public float speed = 1f;

        /// <summary>The name of the state last played or cross-faded to.</summary>
        internal string m_state;

        public void SetBool(string name, bool value) { m_bools[name] = value; }
        public bool GetBool(string name) { bool v; return m_bools.TryGetValue(name, out v) && v; }
        public void Play(string stateName) { m_state = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { m_state = stateName; }
        public void CrossFade(string stateName, float transitionDuration) { m_state = stateName; }
    }
}
