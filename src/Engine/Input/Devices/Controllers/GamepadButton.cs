using Engine.Input.Devices.Mechanisms;
using UnityEngine;

namespace Engine.Input.Devices.Controllers
{
	/// <summary>
	/// Button number n of joystick pad (1-based), read from Unity's joystick key codes.
	/// </summary>
	public class GamepadButton : Button
	{
		private readonly KeyCode m_key;

		public GamepadButton(int pad, int button)
		{
			m_key = (KeyCode) ((int) KeyCode.JoystickButton0 + pad * 20 + button);
		}

		public override void Sample()
		{
			base.Sample();
			CurrentState.IsPressed = UnityEngine.Input.GetKey(m_key);
		}
	}
}
