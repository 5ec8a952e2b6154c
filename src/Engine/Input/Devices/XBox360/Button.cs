/*
 * Names of an Xbox 360 pad's buttons, including the triggers, the keys of IXbox360Gamepad.Button.
 */
namespace Engine.Input.Devices.XBox360
{
	public enum Button
	{
		A,
		B,
		X,
		Y,
		LeftBumper,
		RightBumper,
		Back,
		Start,
		LeftStick,
		RightStick,
		DPadUp,
		DPadDown,
		DPadLeft,
		DPadRight,
		LeftTrigger,
		RightTrigger
	}
}
