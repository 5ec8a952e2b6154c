/*
 * Accumulates the total path length the object moves, adding each frame's straight-line step in
 * Update.
 */
using UnityEngine;

public class BreadDistanceTracker : MonoBehaviour
{
    public float Distance
    {
        get { return m_distance; }
    }

    public void Teleport(Vector3 newPosition)
    {
        // Moves only the reference point, so a jump to newPosition adds no distance and the
        // running total is kept.
        m_previousPosition = newPosition;
    }

    private void Start()
    {
        m_previousPosition = transform.position;
    }

    private void Update()
    {
        m_distance += Vector3.Distance(transform.position, m_previousPosition);
        m_previousPosition = transform.position;
    }

    private float m_distance;
    private Vector3 m_previousPosition;
}
