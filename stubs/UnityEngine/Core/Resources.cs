// Part of the stand-in for Unity's scripting API: Resources. The game ships no assets here, so
// nothing is found and Load answers null.
namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object { return null; }

        /// <summary>Every loaded object of the type, inactive and disabled ones too.</summary>
        public static Object[] FindObjectsOfTypeAll(System.Type type)
        {
            var found = new System.Collections.Generic.List<Object>();
            foreach (var go in PlayerLoop.AllGameObjects())
            {
                if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
                foreach (var c in go.m_components) if (type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }
    }
}
