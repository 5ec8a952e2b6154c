// Part of the stand-in for Unity's scripting API: Mesh; it keeps its vertices and colours.
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Color[] colors = new Color[0];
        public int vertexCount { get { return vertices.Length; } }
    }
}
