// Part of the stand-in for Unity's scripting API: TextMesh; it keeps its text and draws nothing.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text { get; set; }
        public Color color { get; set; }
    }
}
