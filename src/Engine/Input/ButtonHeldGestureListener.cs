using UnityEngine;

namespace Engine.Input
{
	/// <summary>
	/// Performed while its button has been down for at least the given time (seconds).
	/// </summary>
	public class ButtonHeldGestureListener : GestureListener
	{
		private readonly IInputButton m_button;
		private readonly float m_duration;
		private float m_pressTime;

		public ButtonHeldGestureListener(IInputButton button, float duration)
		{
			m_button = button;
			m_duration = duration;
		}

		protected override bool Evaluate()
		{
			if (m_button.JustPressed)
			{
				m_pressTime = Time.time;
			}

			return m_button.IsPressed && Time.time - m_pressTime >= m_duration;
		}
	}
}
