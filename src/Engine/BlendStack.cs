using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Engine
{
    /// <summary>
    /// A stack of weighted objects, newest on top (index 0). From the top down each entry takes its
    /// weight's share of what the entries above leave; the bottom entry takes the rest. An entry
    /// at full weight hides those below it, and the update drops them.
    /// </summary>
    public class BlendStack<T> : IEnumerable<T>
    {
        private readonly List<BlendStackEntry<T>> m_entries = new List<BlendStackEntry<T>>();

        public int Count
        {
            get { return m_entries.Count; }
        }

        public T this[int _index]
        {
            get { return m_entries[_index].ActualObject; }
        }

        /// <summary>
        /// Puts the object on top; when unique, an older entry of the same object is taken out first.
        /// </summary>
        public void Push(T _object, IBlendFactor _factor, bool _unique)
        {
            if (_unique)
            {
                m_entries.RemoveAll(e => EqualityComparer<T>.Default.Equals(e.ActualObject, _object));
            }

            m_entries.Insert(0, new BlendStackEntry<T> { ActualObject = _object, Factor = _factor });
            UpdateContributions();
        }

        /// <summary>
        /// Advances the blend factors by the frame's time and drops the entries no longer seen.
        /// </summary>
        public void Update()
        {
            foreach (var entry in m_entries)
            {
                entry.Factor.Update(Time.deltaTime);
            }

            int full = m_entries.FindIndex(e => e.Factor.BlendWeight >= 1f);
            if (full >= 0 && full < m_entries.Count - 1)
            {
                m_entries.RemoveRange(full + 1, m_entries.Count - full - 1);
            }

            UpdateContributions();
        }

        public BlendStackEntry<T> Top()
        {
            return m_entries.Count > 0 ? m_entries[0] : null;
        }

        public void Clear()
        {
            m_entries.Clear();
        }

        /// <summary>
        /// The share of the first entry holding the object, or 0 when none does.
        /// </summary>
        public float GetContribution(T _object)
        {
            var entry = m_entries.Find(e => EqualityComparer<T>.Default.Equals(e.ActualObject, _object));
            return entry != null ? entry.Contribution : 0f;
        }

        private void UpdateContributions()
        {
            float remaining = 1f;
            for (int i = 0; i < m_entries.Count; i++)
            {
                var entry = m_entries[i];
                entry.Contribution = i == m_entries.Count - 1 ? remaining : remaining * Mathf.Clamp01(entry.Factor.BlendWeight);
                remaining -= entry.Contribution;
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            foreach (var entry in m_entries.ToArray())
            {
                yield return entry.ActualObject;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
