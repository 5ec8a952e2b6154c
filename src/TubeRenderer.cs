using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A soft tube (a squeezed strand) through its vertices: each vertex gets a physical point of its
/// radius, and the tube is drawn through the points.
/// </summary>
public class TubeRenderer : MonoBehaviour
{
    public class TubeVertex
    {
        public Vector3 point;
        public float radius;
        public Color color;

        public TubeVertex(Vector3 point, float radius, Color color)
        {
            this.point = point;
            this.radius = radius;
            this.color = color;
        }
    }

    public List<TubeVertex> vertices = new List<TubeVertex>();

    /// <summary>Replaces the points with one per vertex.</summary>
    public void RebuildPoints()
    {
        foreach (TubeRendererPoint old in GetComponentsInChildren<TubeRendererPoint>())
        {
            DestroyImmediate(old.gameObject);
        }

        foreach (TubeVertex vertex in vertices)
        {
            var point = new GameObject("TubePoint", typeof(TubeRendererPoint), typeof(Rigidbody));
            point.transform.SetParent(transform, false);
            point.transform.localPosition = vertex.point;
            point.AddComponent<SphereCollider>().radius = vertex.radius;
        }
    }
}
