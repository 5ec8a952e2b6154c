using UnityEngine;
using Engine;

public abstract class ThirdPersonCamera : CameraBase {

    public UnityEngine.Transform target;                    // The position that that camera will be following.
    public float angleY = -30;                // The angle of rotation our camera requires to align with the player's back.
    public float angleX;                    // The angle of rotation our camera requires to align with the player's back.
    public float angleZ;                    // The angle of rotation our camera requires to align with the player's back.

    /// <summary>
    /// Setting this fires OnTargetChanged with the old and new target only when the value actually
    /// differs. Writing the public field directly skips that hook.
    /// </summary>
    public UnityEngine.Transform Target {

        get { return target; }

        set {

            if(target != value) {

                UnityEngine.Transform oldTarget = target;
                target = value;
                OnTargetChanged( oldTarget, target );
            }
        }
    }

    /// <summary>
    /// This hook lets subclasses react to a target change. The base version does nothing.
    /// </summary>
    protected virtual void OnTargetChanged( UnityEngine.Transform oldTarget, UnityEngine.Transform newTarget ) { }
    public abstract void FaceDirection( Vector3 direction );
    public abstract Vector3 GetFocalPoint();
}
