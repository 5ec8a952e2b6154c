// Stand-in for Unity's scripting API: AnimatorStateInfo. A state's tag is its name here; before any
// state is played the animator is in its entry state, tagged "Initial".
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        readonly string m_name;

        internal AnimatorStateInfo(string name) { m_name = name; }

        public bool IsTag(string tag) { return (m_name ?? "Initial") == tag; }
    }
}
