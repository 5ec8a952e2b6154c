// Part of the stand-in for Unity's scripting API: UnityEngine.Audio.AudioMixer, which keeps the
// values set on its exposed parameters.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        internal readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            m_floats[name] = value;
            return true;
        }
    }
}
