// Part of the stand-in for Unity's scripting API: SpringJoint; it keeps its values.
namespace UnityEngine
{
    public class SpringJoint : Joint
    {
        public float spring = 10f;
        public float damper = 0.2f;
        public float minDistance;
        public float maxDistance;
    }
}
