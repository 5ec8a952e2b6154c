namespace Engine.Input
{
	/// <summary>
	/// The devices allocated to one user.
	/// </summary>
	public interface IInputProvider
	{
		bool GetDevice<T>(out T device) where T : IDevice;
		T Device<T>() where T : IDevice;
	}
}
