// Part of the stand-in for Unity's scripting API: Sprite, an image's asset. It draws nothing.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
    }
}
