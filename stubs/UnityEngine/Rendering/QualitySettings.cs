// Part of the stand-in for Unity's scripting API: the quality level in use.
namespace UnityEngine
{
    public static class QualitySettings
    {
        static int s_level;

        public static int GetQualityLevel() { return s_level; }
        public static void SetQualityLevel(int index) { s_level = index; }
    }
}
