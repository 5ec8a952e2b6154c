using System;
using Engine.Input.Devices.Mechanisms;

namespace Engine.Input.Devices.Controllers
{
	/// <summary>
	/// A button that is down while its axis meets the condition.
	/// </summary>
	public class AxisButton : Button
	{
		private readonly IInputAxis m_axis;
		private readonly Func<IInputAxis, bool> m_isPressed;

		public AxisButton(IInputAxis axis, Func<IInputAxis, bool> isPressed)
		{
			m_axis = axis;
			m_isPressed = isPressed;
		}

		public override void Sample()
		{
			base.Sample();
			CurrentState.IsPressed = m_isPressed(m_axis);
		}
	}
}
