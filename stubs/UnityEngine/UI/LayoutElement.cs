// Part of the stand-in for Unity's scripting API: LayoutElement. No layout is run.
namespace UnityEngine.UI
{
    public class LayoutElement : EventSystems.UIBehaviour
    {
    }
}
