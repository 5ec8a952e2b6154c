// Part of the stand-in for Unity's scripting API: UnityEngine.QualitySettings, with Unity's default levels.
namespace UnityEngine
{
    public static class QualitySettings
    {
        internal static int s_level = 5;

        public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }

        public static int GetQualityLevel() { return s_level; }
        public static void SetQualityLevel(int index) { s_level = index; }
    }
}
