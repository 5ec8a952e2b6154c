// Stand-in for Unity's scripting API: Collider, the base of the collider shapes. Queries test its bounds.
namespace UnityEngine
{
    public class Collider : Component
    {
        /// <summary>The rigidbody on this object or the nearest parent that has one.</summary>
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        public bool enabled = true;
        public bool isTrigger;

        /// <summary>The world-space box around the shape.</summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }
    }
}
