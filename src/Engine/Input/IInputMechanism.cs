namespace Engine.Input
{
	/// <summary>
	/// A button, axis or device part that reads its source once a frame when sampled.
	/// </summary>
	public interface IInputMechanism
	{
		void Sample();
	}
}
