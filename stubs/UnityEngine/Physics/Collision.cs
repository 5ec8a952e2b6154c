// Part of the stand-in for Unity's scripting API: UnityEngine.Collision, the argument of
// OnCollisionEnter/Stay, made by whoever sends the message in the engine's place.
namespace UnityEngine
{
    public class Collision
    {
        public Vector3 relativeVelocity { get; internal set; }
        public Collider collider { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
    }
}
