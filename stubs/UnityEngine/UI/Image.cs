// Part of the stand-in for Unity's UI: UnityEngine.UI.Image. Nothing is drawn; it keeps its colour.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
    }
}
