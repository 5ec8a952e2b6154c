// Part of the stand-in for Unity's scripting API: FixedJoint.
namespace UnityEngine
{
    public class FixedJoint : Joint
    {
    }
}
