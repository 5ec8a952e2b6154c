/*
 * Fills the Xbox 360 pad's button and axis tables for OS X. Fourteen buttons map to joystick
 * button numbers of the pad, and six axes map to Input Manager names. The two triggers become
 * buttons that are driven by their axes, and every button and axis is then registered for
 * sampling.
 */
using Engine.Input.Devices.Controllers;
using System.Collections.Generic;

namespace Engine.Input.Devices.XBox360
{
	using PadButton = Button;
	using PadAxis = Axis;

	/// <summary>
	/// An Xbox 360 pad on OS X, where the driver reports the d-pad as buttons and the axes under the
	/// "XBox360Mac{n}_" names of the Input Manager.
	/// </summary>
	public class XBox360Xbox360GamepadDeviceMac : XBox360Xbox360GamepadDevice
	{
		public XBox360Xbox360GamepadDeviceMac(int padIndex) : base(padIndex)
		{
			// Each number goes with padIndex to GamepadButton, which turns the pair into a Unity
			// joystick key code.
			var buttons = new Dictionary<PadButton, int>
			{
				{ PadButton.DPadUp, 5 }, { PadButton.DPadDown, 6 }, { PadButton.DPadLeft, 7 }, { PadButton.DPadRight, 8 },
				{ PadButton.Start, 9 }, { PadButton.Back, 10 }, { PadButton.LeftStick, 11 }, { PadButton.RightStick, 12 },
				{ PadButton.LeftBumper, 13 }, { PadButton.RightBumper, 14 },
				{ PadButton.A, 16 }, { PadButton.B, 17 }, { PadButton.X, 18 }, { PadButton.Y, 19 }
			};
			foreach (var pair in buttons)
			{
				m_buttons.Add(pair.Key, new GamepadButton(padIndex, pair.Value));
			}

			var axes = new Dictionary<PadAxis, string>
			{
				{ PadAxis.LeftStickH, "LeftAnalogH" }, { PadAxis.LeftStickV, "LeftAnalogV" },
				{ PadAxis.RightStickH, "RightAnalogH" }, { PadAxis.RightStickV, "RightAnalogV" },
				{ PadAxis.LeftTrigger, "LeftTrigger" }, { PadAxis.RightTrigger, "RightTrigger" }
			};
			foreach (var pair in axes)
			{
				// For pad 1 and LeftAnalogH, the name is XBox360Mac1_LeftAnalogH.
				m_axis.Add(pair.Key, new UnityInputAxis(string.Format("XBox360Mac{0}_{1}", padIndex, pair.Value)));
			}

			// Needs the trigger axes added above, or the lookup would throw. A trigger reads as
			// down only while its axis value is over 0.5, so a value of exactly 0.5 counts as up.
			m_buttons.Add(PadButton.LeftTrigger, new AxisButton(m_axis[PadAxis.LeftTrigger], axis => axis.Value > 0.5f));
			m_buttons.Add(PadButton.RightTrigger, new AxisButton(m_axis[PadAxis.RightTrigger], axis => axis.Value > 0.5f));

			// Buttons are registered before axes, so the device's Sample reads them in that order.
			foreach (var button in m_buttons.Values)
			{
				AddMechanisms(button);
			}

			foreach (var axis in m_axis.Values)
			{
				AddMechanisms(axis);
			}
		}
	}
}
