// Stand-in for Unity's scripting API: RenderTexture, a texture a camera renders into (the stand-in draws nothing).
using System.Collections.Generic;

namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        static readonly List<RenderTexture> s_pool = new List<RenderTexture>();

        public RenderTexture(int width, int height, int depth) { Allocate(width, height); }

        public static RenderTexture active { get; set; }

        /// <summary>A pooled render texture of the size, released with ReleaseTemporary.</summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
        {
            var rt = s_pool.Find(t => t.width == width && t.height == height);
            if (rt == null) return new RenderTexture(width, height, depthBuffer);
            s_pool.Remove(rt);
            return rt;
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp != null && !s_pool.Contains(temp)) s_pool.Add(temp);
        }
    }
}
