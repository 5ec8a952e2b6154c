// Part of the stand-in for Unity's scripting API: Texture, the base of the textures.
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
}
