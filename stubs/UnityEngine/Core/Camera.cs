// Stand-in for Unity's scripting API: Camera. It draws nothing.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
    }
}
