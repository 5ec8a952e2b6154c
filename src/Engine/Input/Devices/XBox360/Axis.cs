/*
 * Names of an Xbox 360 pad's axes, the keys of IXbox360Gamepad.Axis.
 */
namespace Engine.Input.Devices.XBox360
{
	public enum Axis
	{
		DPadH,
		DPadV,
		LeftStickH,
		LeftStickV,
		RightStickH,
		RightStickV,
		LeftTrigger,
		RightTrigger
	}
}
