// Part of the stand-in for Unity's scripting API: MeshFilter; it holds its mesh.
namespace UnityEngine
{
    public class MeshFilter : Component
    {
        public Mesh mesh;
        public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
    }
}
