/*
 * A button that is never pressed, held, just pressed or just released. Sample does nothing, so
 * GetState always outputs the state created with the instance.
 */
namespace Engine.Input
{
	public class EmptyInputButton : IInputButton
	{
		public EmptyInputButton()
		{
		}

		public bool JustReleased
		{
			get { return false; }
		}

		public bool IsPressed
		{
			get { return false; }
		}

		public bool IsHeld
		{
			get { return false; }
		}

		public void Sample()
		{
		}

		public bool JustPressed
		{
			get { return false; }
		}

		private ButtonState m_currentState = new ButtonState();

		public void GetState(out ButtonState state)
		{
			state = m_currentState;
		}
	}
}
