namespace Engine.Input.Devices
{
	/// <summary>
	/// A gamepad found among the connected joysticks.
	/// </summary>
	public interface IGamepad : IDevice
	{
	}
}
