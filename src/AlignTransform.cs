/*
 * Each LateUpdate, after other scripts' Update calls have moved the target, copies TargetTM's
 * rotation, position and local scale onto this object, each part switched on by itself and shifted
 * by its own offset; it also runs in edit mode.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
public class AlignTransform : MonoBehaviour 
{
    public Transform TargetTM;

    [Serializable]
    public class RotationOptions
    {
        public bool Enabled;
        public Vector3 Offset = Vector3.zero;
    };
    [Serializable]
    public class PositionOptions
    {
        public bool Enabled;
        public Vector3 Offset = Vector3.zero;
    }
    [Serializable]
    public class ScaleOptions
    {
        public bool Enabled;
        public Vector3 Offset = Vector3.one;
    }

    public PositionOptions Position = new PositionOptions();
    public RotationOptions Rotation = new RotationOptions();
    public ScaleOptions Scale = new ScaleOptions();

    protected virtual void LateUpdate()
    {
        if(TargetTM == null)
        {
            return;
        }

        if (Rotation.Enabled)
        {
            // The offset is in Euler degrees and is applied after the target's rotation, so it
            // turns within the target's local frame.
            transform.rotation = TargetTM.rotation * Quaternion.Euler(Rotation.Offset);
        }

        if (Position.Enabled)
        {
            // The offset is rotated by the target, so (0,0,1) places this object one unit along
            // the target's forward axis.
            transform.position = TargetTM.position + TargetTM.rotation * Position.Offset;
        }

        if (Scale.Enabled)
        {
            // The offset is added: with the default (1,1,1), a target scale of (2,2,2) gives
            // (3,3,3).
            transform.localScale = TargetTM.localScale + Scale.Offset;
        }
    }


}
