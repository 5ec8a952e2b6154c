// Part of the stand-in for Unity's scripting API: UnityEngine.Animator. Nothing is animated; it
// keeps its parameters and speed.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        internal readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();

        public float speed = 1f;

        public void SetBool(string name, bool value) { m_bools[name] = value; }

        /// <summary>The name of the state last played or cross-faded to.</summary>
        internal string m_state;

        public void Play(string stateName) { m_state = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { m_state = stateName; }
    }
}
