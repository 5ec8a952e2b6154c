// Part of the stand-in for Unity's scripting API: MeshCollider; it keeps its mesh.
namespace UnityEngine
{
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        public bool convex;
    }
}
