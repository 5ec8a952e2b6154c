// Stand-in for Unity's scripting API: Animator. It keeps the state it is told to play; no clip is sampled.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        internal string m_state;
        internal float m_normalizedTime;

        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_state = stateName;
            m_normalizedTime = normalizedTime;
        }
    }
}
