// Part of the stand-in for Unity's scripting API: UnityEngine.Graphics. Nothing is drawn.
namespace UnityEngine
{
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }
}
