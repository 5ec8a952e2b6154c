// Part of the stand-in for Unity's scripting API: Cloth; it keeps the acceleration set on it.
namespace UnityEngine
{
    public class Cloth : Component
    {
        public Vector3 externalAcceleration { get; set; }
    }
}
