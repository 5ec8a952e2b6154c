namespace Engine.Services
{
	/// <summary>
	/// The service that samples the input devices each frame.
	/// </summary>
	public interface IInputService : IService
	{
	}
}
