// Part of the stand-in for Unity's scripting API: UnityEngine.AnimationEvent, the argument of a clip's event function.
namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public Object objectReferenceParameter { get; set; }
    }
}
