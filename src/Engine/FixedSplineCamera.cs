/*
 * Builds the same transform-and-FOV POV as FixedCamera, but defines no Update of its own to
 * refresh camera or view.
 */
using UnityEngine;

namespace Engine {
    [ExecuteInEditMode]
    public class FixedSplineCamera : CameraBase {

        public float FOV = 70.0f;

        protected override POV CalculatePOV() {

            POV pov = new POV {

                Position = transform.position,
                Orientation = transform.rotation,
                FOV = FOV
            };

            return pov;
        }
    }
}
