// Stand-in for Unity's scripting API: TextureFormat.
namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3
    }
}
