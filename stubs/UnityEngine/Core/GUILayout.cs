// Stand-in for Unity's scripting API: the immediate-mode GUI's automatic layout. Nothing is drawn.
namespace UnityEngine
{
    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void Label(string text) { }
        public static void BeginVertical() { }
        public static void EndVertical() { }
        public static string TextField(string text) { return text; }
    }
}
