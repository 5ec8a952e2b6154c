// Part of the stand-in for Unity's scripting API: HingeJoint and its JointMotor; the motor drives nothing.
namespace UnityEngine
{
    public struct JointMotor
    {
        public float targetVelocity { get; set; }
        public float force { get; set; }
        public bool freeSpin { get; set; }
    }

    public class HingeJoint : Joint
    {
        public JointMotor motor { get; set; }
        public bool useMotor { get; set; }
    }
}
