/*
 * Mirrors another CameraBase's POV and moves its spline segment to match, so the control point
 * follows that camera. Awake throws if the camera is unassigned or no segment is found, falling
 * back to one on this object.
 */
using UnityEngine;
using FluffyUnderware.Curvy;
using System;

namespace Engine {
    [ExecuteInEditMode]
    public class SplineCameraNode : CameraBase {

        [SerializeField] private CurvySplineSegment _segment;
        public CameraBase Camera;

        private void Awake() {

            if (Camera == null) {

                throw new Exception( "Missing camera associated with spline camera node." );
            }

            if (_segment == null) {

                _segment = GetComponent<CurvySplineSegment>();
            }

            if (_segment == null) {

                throw new Exception( "Missing spline segment associated with spline camera node." );
            }
        }

        protected override POV CalculatePOV() {

            return Camera != null ? Camera.POV : null;
        }

        protected override void OnUpdate() {

            base.OnUpdate();

            if (_segment != null && this.POV != null) {

                _segment.transform.position = this.POV.Position;
                // The extra 90 degree turn about X maps the segment's local up axis onto the
                // camera's forward direction.
                _segment.transform.rotation = this.POV.Orientation * Quaternion.Euler( new Vector3( 90, 0, 0 ) );

            }
        }
    }
}
