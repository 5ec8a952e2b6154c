// Stand-in for Unity's scripting API: the immediate-mode GUI. Nothing is drawn.
namespace UnityEngine
{
    public static class GUI
    {
        public static string TextField(Rect position, string text) { return text; }
    }
}
