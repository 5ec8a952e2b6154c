using System;
using UnityEngine;

namespace Engine.Input.Gestures.Gamepad
{
	/// <summary>
	/// Performed in the frame its axis meets the condition, and again every repeat interval
	/// (seconds) while it still does, as a held stick steps through a menu.
	/// </summary>
	public class AxisGestureListener : GestureListener
	{
		private readonly IInputAxis m_axis;
		private readonly Func<IInputAxis, bool> m_condition;
		private readonly float m_repeatInterval;
		private float m_lastTime = float.NegativeInfinity;

		public AxisGestureListener(IInputAxis axis, Func<IInputAxis, bool> condition, float repeatInterval)
		{
			m_axis = axis;
			m_condition = condition;
			m_repeatInterval = repeatInterval;
		}

		protected override bool Evaluate()
		{
			if (!m_condition(m_axis))
			{
				m_lastTime = float.NegativeInfinity;
				return false;
			}

			if (Time.time - m_lastTime < m_repeatInterval)
			{
				return false;
			}

			m_lastTime = Time.time;
			return true;
		}
	}
}
