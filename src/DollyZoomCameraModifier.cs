/*
 * Offsets a clone of the base camera's view: it adds a curve-scaled FOV change and moves the
 * position forward along the view's orientation.
 */
using Engine;
using UnityEngine;

public class DollyZoomCameraModifier : CameraModifier
{
    public float MaxFovDelta;
    public float MaxDollyDistance;
    [Range(0f, 1f)]
    public float Contribution;

    [SerializeField]
    AnimationCurve _fovCurve = AnimationCurve.Linear(0f, 0f, 1f, 0f);
    [SerializeField]
    AnimationCurve _dollyCurve = AnimationCurve.Linear(0f, 0f, 1f, 0f);

    protected override POV ModifyPOV(CameraBase baseCamera)
    {
        if (BaseCamera == null)
        {
            return null;
        }

        var pov = BaseCamera.POV.Clone();

        float fovContribution = _fovCurve.Evaluate(Contribution);
        float dollyContribution = _dollyCurve.Evaluate(Contribution);

        pov.FOV += fovContribution * MaxFovDelta;
        // Example: Contribution 0.5, with a dolly curve giving 0.5 and MaxDollyDistance 4, moves
        // the view 2 units forward. The default flat-zero curves change nothing.
        pov.Position += pov.Orientation * (Vector3.forward * dollyContribution * MaxDollyDistance);

        return pov;
    }
}
