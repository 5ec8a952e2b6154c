/*
 * Derives a POV from a clone of another camera's POV, adding optional rotation and position
 * offsets and a FOV offset; with no source camera it returns null.
 */
using UnityEngine;
using Engine;

public class OffsetCamera : CameraBase {

    public CameraBase Camera;
    public PositionOptions Position = new PositionOptions();
    public RotationOptions Rotation = new RotationOptions();
    public float FOVOffset = 0;

    protected override POV CalculatePOV() {

        if (Camera == null)
            return null;

        POV cameraPOV = Camera.POV.Clone();

        if (Rotation.Enabled) {

            // Post-multiplying applies the Euler offset about the source camera's local axes.
            cameraPOV.Orientation = cameraPOV.Orientation * Quaternion.Euler( Rotation.Offset );
        }

        if (Position.Enabled) {

            // Uses the already offset orientation, so the position offset moves along the rotated
            // axes.
            cameraPOV.Position = cameraPOV.Position + (cameraPOV.Orientation * Position.Offset);
        }

        cameraPOV.FOV += FOVOffset;

        return cameraPOV;
    }

    [System.Serializable]
    public class RotationOptions {

        public bool Enabled = false;
        public Vector3 Offset = Vector3.zero;
    }

    [System.Serializable]
    public class PositionOptions {

        public bool Enabled = false;
        public Vector3 Offset = Vector3.zero;
    }

    [System.Serializable]
    public class ScaleOptions {

        public bool Enabled = false;
        public Vector3 Offset = Vector3.one;
    }
}
