// Part of the stand-in for Unity's scripting API: SpriteRenderer, which keeps its sprite and draws nothing.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }
}
