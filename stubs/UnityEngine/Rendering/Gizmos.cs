// Part of the stand-in for Unity's scripting API: UnityEngine.Gizmos, the editor's scene-view drawing. Nothing is drawn.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color;

        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
