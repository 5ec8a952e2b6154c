/*
 * Common names for a console-style gamepad's buttons, stick axes and two-dimensional controls,
 * used as keys by IGenericConsoleGamepad's lookups.
 */
namespace Engine.Input.Devices.Generic
{
	public enum Buttons
	{
		Action1,
		Action2,
		Action3,
		Action4,
		LeftStick,
		RightStick,
		LeftBumper,
		RightBumper,
		LeftTrigger,
		RightTrigger,
		DPadUp,
		DPadDown,
		DPadLeft,
		DPadRight
	}

	public enum Axis1D
	{
		LeftStickH,
		LeftStickV,
		RightStickH,
		RightStickV
	}

	public enum Axis2D
	{
		LeftStick,
		RightStick,
		Dpad
	}
}
