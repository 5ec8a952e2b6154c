/*
 * Turns an Animator bool into a short pulse: Trigger sets it true and records the frame, and
 * FixedUpdate sets it false once a later frame has begun.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Engine
{
    public class AnimatorParamTrigger : MonoBehaviour
    {
        [SerializeField] private Animator _animator;

        /// <summary>
        /// Maps a parameter name to the frame of its latest Trigger. If triggered in frame 100, a
        /// FixedUpdate still in frame 100 leaves it set and the first FixedUpdate in a later frame
        /// clears it.
        /// </summary>
        private Dictionary<string, int> m_pendingTriggers = new Dictionary<string, int>();

        public void Trigger(string paramName)
        {
            _animator.SetBool(paramName, true);

            if (!m_pendingTriggers.ContainsKey(paramName))
            {
                m_pendingTriggers.Add(paramName, Time.frameCount);
            }
            else
            {
                m_pendingTriggers[paramName] = Time.frameCount;
            }
        }

        private void FixedUpdate()
        {
            var removeList = new List<string>();

            foreach (var pair in m_pendingTriggers)
            {
                if (Time.frameCount > pair.Value)
                {
                    _animator.SetBool(pair.Key, false);
                    removeList.Add(pair.Key);
                }
            }

            foreach (string s in removeList)
            {
                m_pendingTriggers.Remove(s);
            }
        }
    }
}
