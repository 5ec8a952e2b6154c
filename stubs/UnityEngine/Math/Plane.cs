// Stand-in for Unity's scripting API: Plane, a plane through a point with its normal.
namespace UnityEngine
{
    public struct Plane
    {
        readonly Vector3 m_normal;
        readonly float m_distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            m_normal = inNormal.normalized;
            m_distance = -Vector3.Dot(m_normal, inPoint);
        }

        /// <summary>Whether the point is on the side the normal points to.</summary>
        public bool GetSide(Vector3 point) { return Vector3.Dot(m_normal, point) + m_distance > 0f; }
    }
}
