// Part of the stand-in for Unity's scripting API: Resources. The game ships no assets here, so
// nothing is found and Load answers null.
namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object { return null; }
    }
}
