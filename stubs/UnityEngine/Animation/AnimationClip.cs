// Stand-in for Unity's scripting API: AnimationClip, named only.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
    }
}
