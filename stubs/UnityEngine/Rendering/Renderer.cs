// Stand-in for Unity's scripting API: Renderer. It draws nothing; it keeps its materials.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] m_materials = new Material[0];

        /// <summary>A copy of the renderer's materials; setting it replaces them.</summary>
        public Material[] materials
        {
            get { return (Material[])m_materials.Clone(); }
            set { m_materials = value != null ? (Material[])value.Clone() : new Material[0]; }
        }
    }
}
