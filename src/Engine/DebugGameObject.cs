/*
 * Declares debug ray and line extension methods for MonoBehaviour and GameObject, each taking a
 * start point, a direction or end point, and a color.
 */
using UnityEngine;

namespace Engine
{
    public static class DebugGameObject 
    {
        public static void DrawDebugRay(this MonoBehaviour component, Vector3 start, Vector3 dir, Color color)
        {
        }

        public static void DrawDebugRay (this GameObject go, Vector3 start, Vector3 dir, Color color)
        {
        }

        public static void DrawDebugLine(this GameObject go, Vector3 start, Vector3 end, Color color)
        {
        }
    }
}
