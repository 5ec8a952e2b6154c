// Part of the stand-in for Unity's scripting API: UnityEngine.ContactPoint, one contact of a Collision.
namespace UnityEngine
{
    public struct ContactPoint
    {
        public Collider thisCollider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
    }
}
