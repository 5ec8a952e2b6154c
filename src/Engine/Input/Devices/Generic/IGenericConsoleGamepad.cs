using System;

namespace Engine.Input.Devices.Generic
{
	/// <summary>
	/// Any console-style gamepad, with its controls under common names.
	/// </summary>
	public interface IGenericConsoleGamepad : IDevice
	{
		IInputButton Button(Buttons button);
		IInputAxis Axis1D(Axis1D axis);
		IInputAxis2D Axis2D(Axis2D axis);
		bool AnyButton(Predicate<IInputButton> query);
	}
}
