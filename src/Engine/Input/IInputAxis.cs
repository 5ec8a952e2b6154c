namespace Engine.Input
{
	/// <summary>
	/// A one-dimensional control, read as of its last sample.
	/// </summary>
	public interface IInputAxis : IInputMechanism
	{
		float Value { get; }
	}
}
