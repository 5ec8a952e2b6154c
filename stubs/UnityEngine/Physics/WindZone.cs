// Part of the stand-in for Unity's scripting API: WindZone; it keeps its values and blows nothing.
namespace UnityEngine
{
    public class WindZone : Component
    {
        public float windMain { get; set; }
    }
}
