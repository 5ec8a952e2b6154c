/*
 * The three mouse buttons that IMouse.Button looks up.
 */
namespace Engine.Input.Devices.Mouse
{
	public enum Buttons
	{
		Left,
		Right,
		Middle
	}
}
