// Part of the stand-in for Unity's scripting API: UnityEngine.Collision, the argument of
// OnCollisionEnter/Stay, made by whoever sends the message in the engine's place.
namespace UnityEngine
{
    public class Collision
    {
        public Vector3 relativeVelocity { get; internal set; }
        public Collider collider { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
    }
}
