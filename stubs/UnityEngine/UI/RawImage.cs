// Part of the stand-in for Unity's scripting API: RawImage. It keeps its texture; nothing is drawn.
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }
}
