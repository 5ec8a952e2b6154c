// Part of the stand-in for Unity's scripting API: UnityEngine.Physics. Nothing is simulated.
namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
    }
}
