/*
 * Builds the course's checkpoint order from a spline and answers ordering queries. On Start it
 * refreshes the spline, then walks its control points in order, taking the first
 * CheckpointMarkupBase under each, so list order matches spline order. Queries made before Start
 * see an empty list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CheckpointList: MonoBehaviour, IEnumerable<CheckpointMarkupBase>
{
    private List<CheckpointMarkupBase> Checkpoints = new List<CheckpointMarkupBase>();

    public CurvySpline _courseSpline;
    public CurvySplineSegment _firstSegment;

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public int IndexOf(CheckpointMarkupBase checkpoint)
    {
        return Checkpoints.IndexOf(checkpoint);
    }

    /// <summary>
    /// Returns null after the last checkpoint. A checkpoint not in the list gives IndexOf -1, so
    /// the index becomes 0 and First comes back.
    /// </summary>
    public CheckpointMarkupBase NextCheckpoint(CheckpointMarkupBase checkpoint)
    {
        int nextIndex = Checkpoints.IndexOf(checkpoint) + 1;

        return (nextIndex < Checkpoints.Count)? Checkpoints[nextIndex] : null;
    }

    /// <summary>
    /// Throws when no control point carried a checkpoint, since the list is then empty.
    /// </summary>
    public CheckpointMarkupBase First
    {
        get { return Checkpoints[0]; }
    }

    public IEnumerator<CheckpointMarkupBase> GetEnumerator()
    {
        return Checkpoints.GetEnumerator();
    }

    private void Start()
    {
        _courseSpline.RefreshImmediately();
        for (int i = 0; i < _courseSpline.ControlPoints.Count; i++)
        {
            CheckpointMarkupBase markup = null;
            var point = _courseSpline.ControlPoints[i];
            // GetComponentInChildren also checks the control point itself and, by default, skips
            // inactive children.
            markup = point.GetComponentInChildren<CheckpointMarkupBase>();
            if (markup != null)
            {
                Checkpoints.Add(markup);
            } 
        }
    } 
}
