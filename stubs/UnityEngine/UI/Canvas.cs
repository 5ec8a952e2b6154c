// Part of the stand-in for Unity's scripting API: Canvas. It keeps its camera.
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera;
    }
}
