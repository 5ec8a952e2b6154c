// Stand-in for Unity's scripting API: the immediate-mode GUI. Nothing is drawn.
namespace UnityEngine
{
    public static class GUI
    {
        public static string TextField(Rect position, string text) { return text; }
        public static void Box(Rect position, string text) { }
        public static void Label(Rect position, string text) { }
    }
}
