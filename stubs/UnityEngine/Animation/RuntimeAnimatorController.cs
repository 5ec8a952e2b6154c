// Stand-in for Unity's scripting API: RuntimeAnimatorController, an Animator's state machine asset.
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }
}
