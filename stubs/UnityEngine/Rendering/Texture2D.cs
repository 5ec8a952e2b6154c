// Stand-in for Unity's scripting API: Texture2D, a texture whose pixels the code reads in.
namespace UnityEngine
{
    public partial class Texture2D : Texture
    {
        public Texture2D(int width, int height) { Allocate(width, height); }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { Allocate(width, height); }

        /// <summary>Copies the rectangle of the active render texture (blank when none) to (destX, destY).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            var from = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y, dx = destX + x, dy = destY + y;
                    if (dx < 0 || dy < 0 || dx >= width || dy >= height) continue;
                    bool inside = from != null && sx >= 0 && sy >= 0 && sx < from.width && sy < from.height;
                    m_pixels[dy * width + dx] = inside ? from.m_pixels[sy * from.width + sx] : Color.black;
                }
        }

        public void Apply() { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

        /// <summary>Resizes the texture; its pixels are cleared.</summary>
        public bool Resize(int width, int height)
        {
            Allocate(width, height);
            return true;
        }
    }
}
