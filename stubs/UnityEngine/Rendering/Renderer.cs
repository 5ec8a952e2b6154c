// Part of the stand-in for Unity's scripting API: UnityEngine.Renderer. It draws nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
    }
}
