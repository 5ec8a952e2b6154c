namespace Engine.Input
{
	/// <summary>
	/// A two-state control, read as of its last sample.
	/// </summary>
	public interface IInputButton : IInputMechanism
	{
		bool IsPressed { get; }
		bool JustPressed { get; }
		bool JustReleased { get; }
		bool IsHeld { get; }
		void GetState(out ButtonState state);
	}
}
