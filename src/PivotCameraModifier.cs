using Engine;
using UnityEngine;

/// <summary>
/// Turns the view about its own position by Pitch and Yaw (degrees): a look around.
/// </summary>
public class PivotCameraModifier : CameraModifier
{
    public float Pitch;
    public float Yaw;

    protected override POV ModifyPOV(CameraBase baseCamera)
    {
        POV pov = baseCamera.POV.Clone();
        pov.Orientation = Quaternion.AngleAxis(Yaw, Vector3.up) * pov.Orientation * Quaternion.AngleAxis(Pitch, Vector3.right);
        return pov;
    }
}
