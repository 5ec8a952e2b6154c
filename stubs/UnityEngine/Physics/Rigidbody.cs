// Part of the stand-in for Unity's scripting API: UnityEngine.Rigidbody. Physics is not simulated.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
    }
}
