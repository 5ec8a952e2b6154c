// Part of the stand-in for Unity's scripting API: UnityEngine.RenderTexture.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
    }
}
