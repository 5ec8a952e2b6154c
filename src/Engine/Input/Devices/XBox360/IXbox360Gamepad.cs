/*
 * An Xbox 360 pad whose buttons and axes are looked up by name.
 */
namespace Engine.Input.Devices.XBox360
{
	public interface IXbox360Gamepad : IGamepad
	{
		IInputButton Button(Button button);
		IInputAxis Axis(Axis axis);
	}
}
