// Part of the stand-in for Unity's scripting API: UnityEngine.Texture2D.
namespace UnityEngine
{
    public class Texture2D : Texture
    {
    }
}
