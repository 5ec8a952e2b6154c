// Part of the stand-in for Unity's scripting API: SphereCollider; its bounds are the box around the sphere.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * radius * transform.lossyScale.x)); } }
    }
}
