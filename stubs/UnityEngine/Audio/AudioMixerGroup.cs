// Part of the stand-in for Unity's scripting API: UnityEngine.Audio.AudioMixerGroup, a group of its mixer.
namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
        /// <summary>Made by the player or a test in the place of the mixer asset's group.</summary>
        internal AudioMixerGroup(AudioMixer mixer, string name)
        {
            audioMixer = mixer;
            this.name = name;
        }

        public AudioMixer audioMixer { get; private set; }
    }
}
