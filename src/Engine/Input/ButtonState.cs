namespace Engine.Input
{
	/// <summary>
	/// Whether a button is down at its last sample.
	/// </summary>
	public class ButtonState
	{
		public bool IsPressed { get; set; }
	}

	public delegate bool QueryInputButton(IInputButton button);
}
