/*
 * Merges two one-dimensional axes into a 2D reading: Sample copies the horizontal axis into x and
 * the vertical into y, and X, Y, Value and GetState return that stored pair until the next Sample.
 */
using UnityEngine;

namespace Engine.Input
{
    internal class Axis2DCombined : InputMechanism, IInputAxis2D
    {
        private IInputAxis m_horizontal;
        private IInputAxis m_vertical;

        private Axis2DState m_currentState;

        public Axis2DCombined(IInputAxis horizontal, IInputAxis vertical)
        {
            m_horizontal = horizontal;
            m_vertical = vertical;
        }        

        public float X
        {
            get { return Value.x; }
        }

        public float Y
        {
            get { return Value.y; }
        }

        public Vector2  Value
        {
            get { return m_currentState.Value; }
        }

        public Axis2DState GetState
        {
            get { return m_currentState; }
        }

        public override void Sample()
        {
            base.Sample();
            // A ButtonAxis passed in here resamples its buttons when its Value is read.
            m_currentState.Value.x = m_horizontal.Value;
            m_currentState.Value.y = m_vertical.Value;
        }
    }
}
