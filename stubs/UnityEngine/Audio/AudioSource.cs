// Part of the stand-in for Unity's scripting API: UnityEngine.AudioSource. It plays silently: its
// time moves with the player's real time at its pitch's rate, and it stops at its clip's end
// unless it loops.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        float m_time, m_mark, m_pitch = 1f;
        bool m_playing, m_paused;

        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public int priority = 128;
        public float spatialBlend;
        public float dopplerLevel = 1f;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public AudioRolloffMode rolloffMode;
        public Audio.AudioMixerGroup outputAudioMixerGroup;

        float Length { get { return clip == null ? 0f : clip.length; } }

        float Elapsed
        {
            get
            {
                float t = m_time;
                if (m_playing && !m_paused) t += (Time.unscaledTime - m_mark) * Mathf.Abs(m_pitch);
                return loop && Length > 0f ? t % Length : t;
            }
        }

        /// <summary>The playback position in seconds; 0 once a sound has played to its end.</summary>
        public float time
        {
            get { return isPlaying || m_paused ? Elapsed : 0f; }
            set { m_time = Mathf.Clamp(value, 0f, Length); m_mark = Time.unscaledTime; }
        }

        public float pitch
        {
            get { return m_pitch; }
            set { m_time = Elapsed; m_mark = Time.unscaledTime; m_pitch = value; }
        }

        public bool isPlaying { get { return m_playing && !m_paused && clip != null && (loop || Elapsed < Length); } }

        /// <summary>Starts from the beginning, or resumes a paused sound.</summary>
        public void Play()
        {
            if (!m_paused) m_time = 0f;
            m_mark = Time.unscaledTime;
            m_playing = true;
            m_paused = false;
        }

        public void Pause()
        {
            if (!isPlaying) return;
            m_time = Elapsed;
            m_paused = true;
        }

        public void Stop()
        {
            m_playing = m_paused = false;
            m_time = 0f;
        }
    }
}
