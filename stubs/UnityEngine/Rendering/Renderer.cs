// Stand-in for Unity's scripting API: Renderer. It draws nothing; it keeps its materials.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] m_materials = new Material[0];

        /// <summary>No camera draws anything here, so no renderer is seen.</summary>
        public bool isVisible { get { return false; } }

        /// <summary>A copy of the renderer's materials; setting it replaces them.</summary>
        public Material[] materials
        {
            get { return (Material[])m_materials.Clone(); }
            set { m_materials = value != null ? (Material[])value.Clone() : new Material[0]; }
        }

        public bool enabled = true;

        /// <summary>The first material; setting it replaces the first.</summary>
        public Material material
        {
            get { return m_materials.Length > 0 ? m_materials[0] : null; }
            set { if (m_materials.Length == 0) m_materials = new Material[1]; m_materials[0] = value; }
        }
    }
}
