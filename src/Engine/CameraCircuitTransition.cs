using System;
using UnityEngine;

namespace Engine {
    /// <summary>
    /// A way out of a CameraCircuitNode: while it plays, its Camera is shown (blended in over
    /// BlendOut); after Duration it raises Completed, and the circuit blends into the TargetNode's
    /// camera over BlendIn.
    /// </summary>
    public class CameraCircuitTransition : MonoBehaviour {

        public CameraBase Camera;
        public CameraCircuitNode TargetNode;
        public BlendParams BlendOut = new BlendParams();
        public BlendParams BlendIn = new BlendParams();
        public float Duration = 1.0f;

        public event Action<CameraCircuitTransition> Completed;

        private float m_elapsed;
        private bool m_playing;

        public virtual void Play() {

            m_elapsed = 0.0f;
            m_playing = true;
        }

        private void Update() {

            if (!m_playing) {
                return;
            }

            m_elapsed += UnityEngine.Time.deltaTime;

            if (m_elapsed >= Duration) {

                m_playing = false;

                if (Completed != null) {
                    Completed( this );
                }
            }
        }
    }
}
