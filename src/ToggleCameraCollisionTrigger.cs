/*
 * When bread enters this volume, it runs the base handling first. If the play camera is an
 * IntelligentCameraVertical and an OrbitCameraCollision modifier is found, that modifier's active
 * flag is set to EnableObstructionAvoidance.
 */
using UnityEngine;

public class ToggleCameraCollisionTrigger : BreadTriggerVolume
{
    public bool EnableObstructionAvoidance;

    protected override void OnBreadEnter(BreadControl bread)
    {
        base.OnBreadEnter(bread);

        var intelligentCamera = bread.Camera.PlayCamera as IntelligentCameraVertical;
        OrbitCameraCollision collider;
        if (intelligentCamera != null && bread.Camera.FindModifier(out collider))
        {
            collider.IsActive = EnableObstructionAvoidance;
        }
    }
}
