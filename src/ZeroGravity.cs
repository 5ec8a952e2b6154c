using UnityEngine;

/// <summary>
/// Attach to an object to disable global gravity while it is enabled
/// </summary>
public class ZeroGravity : MonoBehaviour
{
    /// <summary>
    /// Zero gravity on enable
    /// </summary>
    protected void OnEnable()
    {
        // Global setting: it affects every body in the scene, not just this object.
        Physics.gravity = Vector3.zero;
    }

    /// <summary>
    /// Restore gravity on disable
    /// </summary>
    protected void OnDisable()
    {
        // Restores a fixed value rather than whatever gravity was before enabling.
        Physics.gravity = new Vector3(0f, -9.81f, 0f);
    }
}
