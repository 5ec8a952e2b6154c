using UnityEngine;

public class SpinRigidBody :MonoBehaviour
{
    public Rigidbody Body;
    public Vector3 DirectionDelta = Vector3.zero;

    protected void FixedUpdate()
    {
        // Torque is scaled by the fixed timestep and applied along the body's local axes.
        Body.AddRelativeTorque(DirectionDelta * Time.fixedDeltaTime);
    }
}
