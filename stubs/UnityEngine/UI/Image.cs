// Part of the stand-in for Unity's scripting API: Image. It keeps its sprite and fill; nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }
}
