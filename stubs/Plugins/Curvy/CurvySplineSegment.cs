// Stand-in for the Curvy splines library: a control point of a CurvySpline (a child of the spline's object).
using UnityEngine;

public class CurvySplineSegment : MonoBehaviour
{
    internal CurvySpline Spline;

    /// <summary>The next control point of its spline, or null at the last.</summary>
    public CurvySplineSegment NextControlPoint
    {
        get
        {
            var spline = Spline != null ? Spline : GetComponentInParent<CurvySpline>();
            int i = spline.ControlPoints.IndexOf(this);
            return i >= 0 && i + 1 < spline.ControlPoints.Count ? spline.ControlPoints[i + 1] : null;
        }
    }
}
