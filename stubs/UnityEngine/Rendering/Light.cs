// Part of the stand-in for Unity's scripting API: UnityEngine.Light. It lights nothing.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float intensity = 1f;
    }
}
