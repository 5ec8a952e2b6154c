// Stand-in for InControl's TwoAxisInputControl: a stick or d-pad from its controls.
using UnityEngine;

namespace InControl
{
    public class TwoAxisInputControl
    {
        readonly InputControl m_x, m_y, m_left, m_down;

        internal TwoAxisInputControl(InputControl x, InputControl y) { m_x = x; m_y = y; }

        internal TwoAxisInputControl(InputControl left, InputControl right, InputControl down, InputControl up)
            : this(right, up)
        {
            m_left = left;
            m_down = down;
        }

        public Vector2 Vector
        {
            get
            {
                return new Vector2(m_x.Value - (m_left == null ? 0f : m_left.Value),
                                   m_y.Value - (m_down == null ? 0f : m_down.Value));
            }
        }
    }
}
