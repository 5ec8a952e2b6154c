// Part of the stand-in for Unity's scripting API: ParticleSystem. Nothing is drawn; it keeps whether it
// plays and counts the particles emitted.
namespace UnityEngine
{
    public struct ParticleCollisionEvent
    {
        public Vector3 intersection { get; set; }
        public Vector3 normal { get; set; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool enableEmission { get; set; }
        public float startLifetime { get; set; }
        public int particleCount { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Play(bool withChildren) { Play(); }
        public void Stop(bool withChildren) { Stop(); }
        public void Emit(int count) { particleCount += count; }
        public int GetSafeCollisionEventSize() { return 0; }
        public int GetCollisionEvents(GameObject go, ParticleCollisionEvent[] collisionEvents) { return 0; }
    }
}
