using UnityEngine;

namespace Engine
{
    /// <summary>
    /// A weight that rises from 0 to 1 over the blend's duration; a duration of 0 is full at once.
    /// </summary>
    public class TimedBlendFactor : IBlendFactor
    {
        private readonly BlendParams m_params;
        private float m_elapsed;

        public TimedBlendFactor(BlendParams _params)
        {
            m_params = _params;
        }

        public float BlendWeight
        {
            get { return m_params.Duration > 0f ? Mathf.Clamp01(m_elapsed / m_params.Duration) : 1f; }
        }

        public void Update(float _deltaTime)
        {
            m_elapsed += _deltaTime;
        }
    }
}
