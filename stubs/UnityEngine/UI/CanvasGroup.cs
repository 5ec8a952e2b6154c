// Part of the stand-in for Unity's scripting API: CanvasGroup. It keeps its values.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}
