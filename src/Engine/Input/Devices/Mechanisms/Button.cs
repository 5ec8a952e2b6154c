namespace Engine.Input.Devices.Mechanisms
{
	/// <summary>
	/// A button whose source writes CurrentState.IsPressed after calling Sample, which keeps the
	/// previous frame's state for JustPressed and JustReleased.
	/// </summary>
	public class Button : InputMechanism, IInputButton
	{
		private bool m_wasPressed;

		public Button()
		{
			CurrentState = new ButtonState();
		}

		public ButtonState CurrentState { get; private set; }

		public bool IsPressed
		{
			get { return CurrentState.IsPressed; }
		}

		public bool JustPressed
		{
			get { return CurrentState.IsPressed && !m_wasPressed; }
		}

		public bool JustReleased
		{
			get { return !CurrentState.IsPressed && m_wasPressed; }
		}

		public bool IsHeld
		{
			get { return CurrentState.IsPressed && m_wasPressed; }
		}

		public void GetState(out ButtonState state)
		{
			state = CurrentState;
		}

		public override void Sample()
		{
			m_wasPressed = CurrentState.IsPressed;
		}
	}
}
