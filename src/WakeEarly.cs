using UnityEngine;

/// <summary>
/// Denotes that an object should wake up early during the start-up routine
/// <see cref="PhysicsService"/> during the wake-up routine, this component can be used
/// by components to opt-in to being woken up early and ignore the rolling queue.
/// </summary>
public class WakeEarly : MonoBehaviour
{
}
