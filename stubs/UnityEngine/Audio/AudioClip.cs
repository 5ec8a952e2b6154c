// Part of the stand-in for Unity's scripting API: UnityEngine.AudioClip, a sound of a given length (no samples).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        /// <summary>Made by the player or a test in the place of an imported clip asset.</summary>
        internal AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        /// <summary>Seconds.</summary>
        public float length { get; private set; }
    }
}
