// Part of the stand-in for Unity's scripting API: UnityEngine.Rigidbody. Physics is not simulated:
// the body keeps its values, and forces change its velocities by their ForceMode's rule.
namespace UnityEngine
{
    public enum ForceMode { Force, Impulse, VelocityChange, Acceleration }
    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }

    [System.Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
        FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        bool m_sleeping;

        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public bool isKinematic;
        public bool detectCollisions = true;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float maxAngularVelocity = 7f;
        public float sleepThreshold = 0.005f;
        public RigidbodyInterpolation interpolation;
        public CollisionDetectionMode collisionDetectionMode;
        public RigidbodyConstraints constraints;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        /// <summary>
        /// Unity adds the centre-of-mass offset; here it is always the transform position, so
        /// AddForceAtPosition's lever arm starts there.
        /// </summary>
        public Vector3 worldCenterOfMass { get { return transform.position; } }

        /// <summary>The velocity change a force gives in one physics step, by its mode.</summary>
        Vector3 Change(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: return force * (Time.fixedDeltaTime / mass);
                case ForceMode.Acceleration: return force * Time.fixedDeltaTime;
                case ForceMode.Impulse: return force / mass;
                default: return force;
            }
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            // Velocity changes at once here, while Unity applies an added force only in the next
            // physics step.
            velocity += Change(force, mode);
            m_sleeping = false;
        }

        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.TransformDirection(force), mode); }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            // Torque is divided by mass as a force is, where Unity divides it by the inertia
            // tensor.
            angularVelocity += Change(torque, mode);
            m_sleeping = false;
        }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { AddTorque(transform.TransformDirection(torque), mode); }

        /// <summary>A force at a point also turns the body about its centre.</summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - worldCenterOfMass, force), mode);
        }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 d = position - explosionPosition;
            if (explosionRadius > 0f && d.magnitude > explosionRadius) return;
            float falloff = explosionRadius > 0f ? 1f - d.magnitude / explosionRadius : 1f;
            // Unity lowers the explosion centre by upwardsModifier; here it is added to the push
            // direction instead.
            AddForce((d.normalized + Vector3.up * upwardsModifier).normalized * explosionForce * falloff, mode);
        }

        public void Sleep() { m_sleeping = true; }
        public void WakeUp() { m_sleeping = false; }
        public bool IsSleeping() { return m_sleeping; }
    }
}
