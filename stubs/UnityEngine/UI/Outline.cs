// Part of the stand-in for Unity's scripting API: Outline, a graphic's effect. It keeps its colour.
namespace UnityEngine.UI
{
    public class Outline : EventSystems.UIBehaviour
    {
        public Color effectColor = Color.black;
    }
}
