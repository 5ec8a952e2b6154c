namespace Engine.Input
{
	/// <summary>
	/// Performed in the frame its button goes down.
	/// </summary>
	public class ButtonPressGestureListener : GestureListener
	{
		private readonly IInputButton m_button;

		public ButtonPressGestureListener(IInputButton button)
		{
			m_button = button;
		}

		protected override bool Evaluate()
		{
			return m_button.JustPressed;
		}
	}
}
