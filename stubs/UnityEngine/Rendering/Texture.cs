// Part of the stand-in for Unity's scripting API: UnityEngine.Texture, the base of the texture types.
namespace UnityEngine
{
    public class Texture : Object
    {
    }
}
