// Part of the stand-in for Unity's scripting API: a screen resolution.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;
    }
}
