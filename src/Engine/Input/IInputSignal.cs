namespace Engine.Input
{
	/// <summary>
	/// One condition of an InputGesture.
	/// </summary>
	public interface IInputSignal
	{
		bool IsTriggering { get; }
	}
}
