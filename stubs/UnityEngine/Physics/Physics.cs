// Stand-in for Unity's scripting API: Physics queries. Nothing is simulated; casts test the enabled colliders' bounds.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, float maxDistance)
        {
            RaycastHit hit;
            return Raycast(ray, out hit, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return SphereCast(ray, 0f, out hitInfo, maxDistance, layerMask);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            return Cast(ray, 0f, maxDistance, DefaultRaycastLayers).ToArray();
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            return Cast(new Ray(origin, direction), 0f, maxDistance, layerMask).ToArray();
        }

        /// <summary>The nearest hit of a sphere of the radius moved along the ray.</summary>
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = Cast(ray, radius, maxDistance, layerMask).OrderBy(h => h.distance).FirstOrDefault();
            return hitInfo.collider != null;
        }

        /// <summary>The enabled colliders on the mask's layers whose bounds reach within the radius of the position.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
        {
            return Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0
                && c.bounds.SqrDistance(position) <= radius * radius).ToArray();
        }

        /// <summary>
        /// Unlike Unity, which tests each collider's real shape, hits are found on the collider's
        /// axis-aligned bounds, and the normal is that box's face normal.
        /// </summary>
        static IEnumerable<RaycastHit> Cast(Ray ray, float radius, float maxDistance, int layerMask)
        {
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                // Growing the box by the radius on every side stands in for the sphere, so near
                // edges and corners it reports hits a sphere in Unity would miss.
                b.size += Vector3.one * (radius * 2f);
                float d;
                if (b.Contains(ray.origin) || !b.IntersectRay(ray, out d) || d > maxDistance) continue;
                Vector3 p = ray.GetPoint(d), local = p - b.center, e = b.extents;
                Vector3 r = new Vector3(e.x > 0f ? local.x / e.x : 0f, e.y > 0f ? local.y / e.y : 0f, e.z > 0f ? local.z / e.z : 0f);
                Vector3 n = Mathf.Abs(r.x) >= Mathf.Abs(r.y) && Mathf.Abs(r.x) >= Mathf.Abs(r.z) ? new Vector3(Mathf.Sign(r.x), 0, 0)
                    : Mathf.Abs(r.y) >= Mathf.Abs(r.z) ? new Vector3(0, Mathf.Sign(r.y), 0) : new Vector3(0, 0, Mathf.Sign(r.z));
                yield return new RaycastHit { point = p - n * radius, normal = n, distance = d, collider = c };
            }
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }
    }
}
