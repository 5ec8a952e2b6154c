// Part of the stand-in for Unity's scripting API: ConfigurableJoint, with its motion locks.
namespace UnityEngine
{
    public enum ConfigurableJointMotion { Locked, Limited, Free }

    public class ConfigurableJoint : Joint
    {
        public ConfigurableJointMotion xMotion = ConfigurableJointMotion.Free, yMotion = ConfigurableJointMotion.Free, zMotion = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion angularXMotion = ConfigurableJointMotion.Free, angularYMotion = ConfigurableJointMotion.Free, angularZMotion = ConfigurableJointMotion.Free;
    }
}
