// Stand-in for Unity's scripting API: Material, a shader and its colour.
namespace UnityEngine
{
    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; }

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
    }
}
