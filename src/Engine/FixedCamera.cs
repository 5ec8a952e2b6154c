/*
 * Supplies a POV from the object's own transform and a fixed FOV, and refreshes camera and view
 * each Update, also in the editor through ExecuteInEditMode.
 */
using UnityEngine;

namespace Engine {
    [ExecuteInEditMode]
    public class FixedCamera : CameraBase {

        public float FOV = 70.0f;

        protected override POV CalculatePOV() {

            POV pov = new POV {

                Position = transform.position,
                Orientation = transform.rotation,
                FOV = FOV
            };

            return pov;
        }

        private void Update() {

            UpdateCamera();
            UpdateView();
        }
    }
}
