// Stand-in for Unity's scripting API: Texture, the base of the textures. Its pixels are kept, not drawn.
namespace UnityEngine
{
    public class Texture : Object
    {
        internal Color[] m_pixels = new Color[0];

        public virtual int width { get; set; }
        public virtual int height { get; set; }

        internal void Allocate(int w, int h)
        {
            width = w;
            height = h;
            m_pixels = new Color[w * h];
        }
    }
}
