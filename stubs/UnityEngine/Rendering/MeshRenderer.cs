// Part of the stand-in for Unity's scripting API: MeshRenderer.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
