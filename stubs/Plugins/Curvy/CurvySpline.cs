// Stand-in for the Curvy splines library, written from the game's calls: the spline (global types, as callers without a using name them).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// How a move past a spline's end goes on.
/// </summary>
public enum CurvyClamping
{
    Loop
}

/// <summary>
/// The base of Curvy's spline components.
/// </summary>
public abstract class CurvySplineBase : MonoBehaviour
{
    public abstract Vector3 Interpolate(float tf);
    public abstract Quaternion GetOrientationFast(float tf);
}

/// <summary>
/// A Catmull-Rom spline through its child control points (CurvySplineSegment), in child order.
/// TF runs from 0 at the first control point to 1 at the last, evenly per segment.
/// </summary>
public class CurvySpline : CurvySplineBase
{
    const int Granularity = 20;

    List<CurvySplineSegment> m_controlPoints;

    public List<CurvySplineSegment> ControlPoints
    {
        get
        {
            if (m_controlPoints == null) RefreshImmediately();
            return m_controlPoints;
        }
    }

    public CurvySplineSegment FirstVisibleControlPoint { get { return ControlPoints.Count > 0 ? ControlPoints[0] : null; } }
    public CurvySplineSegment LastVisibleControlPoint { get { return ControlPoints.Count > 0 ? ControlPoints[ControlPoints.Count - 1] : null; } }

    /// <summary>Reads the control points again from the children.</summary>
    public void RefreshImmediately()
    {
        m_controlPoints = new List<CurvySplineSegment>();
        foreach (Transform child in transform)
        {
            var cp = child.GetComponent<CurvySplineSegment>();
            if (cp != null) { cp.Spline = this; m_controlPoints.Add(cp); }
        }
    }

    Vector3 Point(int i) { return ControlPoints[Mathf.Clamp(i, 0, ControlPoints.Count - 1)].transform.position; }

    void Locate(float tf, out int seg, out float t)
    {
        int segments = Mathf.Max(ControlPoints.Count - 1, 1);
        float f = Mathf.Clamp01(tf) * segments;
        seg = Mathf.Min((int)f, segments - 1);
        t = f - seg;
    }

    public override Vector3 Interpolate(float tf)
    {
        if (ControlPoints.Count == 0) return transform.position;
        int i; float t;
        Locate(tf, out i, out t);
        Vector3 p0 = Point(i - 1), p1 = Point(i), p2 = Point(i + 1), p3 = Point(i + 2);
        float t2 = t * t, t3 = t2 * t;
        return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
    }

    public Vector3 InterpolateFast(float tf) { return Interpolate(tf); }

    /// <summary>The up vector, turning from one control point's up to the next.</summary>
    public Vector3 GetOrientationUpFast(float tf)
    {
        if (ControlPoints.Count == 0) return Vector3.up;
        int i; float t;
        Locate(tf, out i, out t);
        Quaternion a = ControlPoints[i].transform.rotation, b = ControlPoints[Mathf.Min(i + 1, ControlPoints.Count - 1)].transform.rotation;
        return Quaternion.Slerp(a, b, t) * Vector3.up;
    }

    /// <summary>Looks along the spline's tangent with the spline's up.</summary>
    public override Quaternion GetOrientationFast(float tf)
    {
        float d = 0.5f / (Granularity * Mathf.Max(ControlPoints.Count - 1, 1));
        Vector3 tangent = Interpolate(Mathf.Min(tf + d, 1f)) - Interpolate(Mathf.Max(tf - d, 0f));
        return tangent != Vector3.zero ? Quaternion.LookRotation(tangent, GetOrientationUpFast(tf)) : Quaternion.identity;
    }

    /// <summary>Points along the spline, Granularity per segment.</summary>
    public Vector3[] GetApproximation()
    {
        int n = Granularity * Mathf.Max(ControlPoints.Count - 1, 1);
        var points = new Vector3[n + 1];
        for (int i = 0; i <= n; i++) points[i] = Interpolate((float)i / n);
        return points;
    }

    public float GetNearestPointTF(Vector3 point)
    {
        var points = GetApproximation();
        int best = 0;
        for (int i = 1; i < points.Length; i++)
            if ((points[i] - point).sqrMagnitude < (points[best] - point).sqrMagnitude) best = i;
        return (float)best / (points.Length - 1);
    }

    /// <summary>
    /// Moves tf by a distance along the spline in the direction's sense (1 or -1), wrapping past
    /// either end, and returns the new position.
    /// </summary>
    public Vector3 MoveByLengthFast(ref float tf, ref int direction, float distance, CurvyClamping clamping)
    {
        var points = GetApproximation();
        float length = 0f;
        for (int i = 1; i < points.Length; i++) length += Vector3.Distance(points[i - 1], points[i]);
        if (length > 0f) tf += direction * distance / length;
        tf -= Mathf.Floor(tf);
        return Interpolate(tf);
    }
}
