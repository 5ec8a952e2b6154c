// Stand-in for Unity's scripting API: AnimatorOverrideController, a controller with its clips replaced.
namespace UnityEngine
{
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
    }
}
