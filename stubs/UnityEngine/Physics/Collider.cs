// Part of the stand-in for Unity's scripting API: UnityEngine.Collider.
namespace UnityEngine
{
    public class Collider : Component
    {
        /// <summary>The rigidbody on this object or the nearest parent that has one.</summary>
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
    }
}
