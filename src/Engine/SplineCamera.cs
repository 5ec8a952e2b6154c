/*
 * Produces a camera POV at a normalized position Time along a Curvy spline. Orientation is slerped
 * between the POVs of cameras on the first and last visible control points, or taken from the
 * spline's up vector when either is missing. Position follows the spline plus a locally rotated
 * offset, and FOV is lerped between the same two cameras.
 */
using FluffyUnderware.Curvy;
using UnityEngine;

namespace Engine {

    [ExecuteInEditMode]
    public class SplineCamera : CameraBase {

        [UnityEngine.Range(0, 1)] public float Time;

        [SerializeField] private CurvySpline _pathSpline;
        [SerializeField] private Vector3 _positionOffset = Vector3.zero;

        public POV GetPOVAtT( float t) {

            POV pov = new POV();

            CurvySplineSegment firstVisibleControlPoint = _pathSpline.FirstVisibleControlPoint;

            CameraBase firstCamera = firstVisibleControlPoint != null ? firstVisibleControlPoint.GetComponent<CameraBase>() : null;

            CurvySplineSegment lastVisibleControlPoint = _pathSpline.LastVisibleControlPoint;

            CameraBase lastCamera = lastVisibleControlPoint != null ? lastVisibleControlPoint.GetComponent<CameraBase>() : null;

            Quaternion orientation = Quaternion.identity;

            if (firstCamera != null && firstCamera.POV != null && lastCamera != null && lastCamera.POV != null) {

                orientation = Quaternion.Slerp( firstCamera.POV.Orientation, lastCamera.POV.Orientation, t );
            }
            else {

                Vector3 up = _pathSpline.GetOrientationUpFast( t );

                // The up vector becomes the look direction; a zero vector falls back to world
                // forward.
                Quaternion rotation = up != Vector3.zero ? Quaternion.LookRotation( up ) : Quaternion.LookRotation( Vector3.forward );
                orientation = rotation;
            }

            // The offset is in camera-local space: (0,0,-2) places the camera two units behind the
            // spline point along its view direction.
            pov.Position = _pathSpline.Interpolate( t ) + orientation * _positionOffset;
            pov.Orientation = orientation;
            pov.FOV = GetFieldOfViewAtT( t );

            return pov;
        }

        public float GetFieldOfViewAtT(float t) {

            try {

                CurvySplineSegment firstControlPoint = _pathSpline.FirstVisibleControlPoint;
                CameraBase firstCamera = firstControlPoint.GetComponent<CameraBase>();

                CurvySplineSegment lastControlPoint = _pathSpline.LastVisibleControlPoint;
                CameraBase lastCamera = lastControlPoint.GetComponent<CameraBase>();

                POV firstPov = firstCamera == null ? Engine.POV.None : firstCamera.POV;
                POV lastPov = lastCamera == null ? Engine.POV.None : lastCamera.POV;

                // E.g. end FOVs of 60 and 40 at t = 0.25 give 55; a missing end camera contributes
                // POV.None's FOV.
                return Mathf.Lerp( firstPov.FOV, lastPov.FOV, t );
            }
            catch {

                // Any exception, such as a missing visible control point, yields a fixed 45.
                return 45.0f;
            }

        }

        /// <summary>
        /// Returns the CameraBase on the first visible control point's object, or null if that
        /// object has none.
        /// </summary>
        public CameraBase First {

            get {

                CurvySplineSegment firstControlPoint = _pathSpline.FirstVisibleControlPoint;
                CameraBase firstCamera = firstControlPoint.GetComponent<CameraBase>();

                return firstCamera;
            }
        }

        public CameraBase Last {

            get {

                CurvySplineSegment lastControlPoint = _pathSpline.LastVisibleControlPoint;
                CameraBase lastCamera = lastControlPoint.GetComponent<CameraBase>();

                return lastCamera;
            }
        }

        protected override POV CalculatePOV() {

            return GetPOVAtT( Time );
        }
    }
}
