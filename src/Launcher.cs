using UnityEngine;

/// <summary>
/// Throws a rigidbody out along its own up axis, as a toaster pops its toast.
/// </summary>
public class Launcher : MonoBehaviour
{
    public float LaunchSpeed = 5f;

    public void Launch(Rigidbody body)
    {
        body.AddForce(transform.up * LaunchSpeed, ForceMode.VelocityChange);
    }
}
