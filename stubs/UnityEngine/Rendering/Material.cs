// Part of the stand-in for Unity's scripting API: UnityEngine.Material, which keeps the shader values set on it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        internal readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) { m_floats[name] = value; }
    }
}
