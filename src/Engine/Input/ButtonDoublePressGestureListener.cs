using UnityEngine;

namespace Engine.Input
{
	/// <summary>
	/// Performed in the frame its button goes down for the second time within the window (seconds).
	/// </summary>
	public class ButtonDoublePressGestureListener : GestureListener
	{
		private readonly IInputButton m_button;
		private readonly float m_window;
		private float m_lastPressTime = float.NegativeInfinity;

		public ButtonDoublePressGestureListener(IInputButton button, float window = 0.3f)
		{
			m_button = button;
			m_window = window;
		}

		protected override bool Evaluate()
		{
			if (!m_button.JustPressed)
			{
				return false;
			}

			bool doublePress = Time.time - m_lastPressTime <= m_window;
			// A third press starts a new pair.
			m_lastPressTime = doublePress ? float.NegativeInfinity : Time.time;
			return doublePress;
		}
	}
}
