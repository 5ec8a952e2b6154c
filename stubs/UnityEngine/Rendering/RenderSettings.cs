// Part of the stand-in for Unity's scripting API: UnityEngine.RenderSettings, the scene's sky and fog (kept, not drawn).
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static Color ambientSkyColor;
        public static Material skybox;
        public static bool fog;
        public static Color fogColor;
        public static float fogStartDistance;
        public static float fogEndDistance = 300f;
    }
}
