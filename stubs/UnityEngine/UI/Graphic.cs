// Part of the stand-in for Unity's scripting API: Graphic and MaskableGraphic. Nothing is drawn;
// CrossFadeAlpha sets the canvas renderer's alpha at once.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform), typeof(CanvasRenderer))]
    public class Graphic : EventSystems.UIBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        public CanvasRenderer canvasRenderer { get { return GetComponent<CanvasRenderer>(); } }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { canvasRenderer.SetAlpha(alpha); }
    }

    public class MaskableGraphic : Graphic
    {
    }
}
