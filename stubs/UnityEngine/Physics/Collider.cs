// Stand-in for Unity's scripting API: Collider, the base of the collider shapes. Queries test its bounds.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;

        /// <summary>The world-space box around the shape.</summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }
}
