// Stand-in for Unity's scripting API: Material, a shader and its colour.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        internal readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) { m_floats[name] = value; }

        internal readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value) { m_colors[name] = value; }

        internal readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();

        public void SetTexture(string name, Texture value) { m_textures[name] = value; }

        public Material(Shader shader) { this.shader = shader; }

        public Shader shader { get; set; }
        /// <summary>
        /// Kept apart from SetColor here, while in Unity color reads and writes the "_Color"
        /// property.
        /// </summary>
        public Color color { get; set; } = Color.white;
    }
}
