// Stand-in for the Curvy splines library: the component that keeps its object on a spline (in the namespace its caller names).
using UnityEngine;

namespace FluffyUnderware.Curvy
{
    [ExecuteInEditMode]
    public class AlignToSpline : MonoBehaviour
    {
        public enum AlignMode
        {
            Relative
        }

        public CurvySplineBase Spline;
        public AlignMode Mode;
        public bool SetOrientation = true;

        /// <summary>Where on the spline, as TF (0..1) in Relative mode.</summary>
        public float Position;

        void Update()
        {
            if (Spline == null) return;
            transform.position = Spline.Interpolate(Position);
            if (SetOrientation) transform.rotation = Spline.GetOrientationFast(Position);
        }
    }
}
