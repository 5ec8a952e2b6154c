/*
 * Maps an Xbox 360 pad at a given index to named buttons and axes. The base class only holds the
 * two lookup maps, reports itself connected and leaves Update empty; the Windows subclass fills
 * the maps from Unity joystick buttons and Input Manager axes whose names embed the pad index,
 * derives D-pad and trigger buttons from those axes, and registers everything with the device.
 */
using Engine.Input.Devices.Controllers;
using Engine.Input.Devices.Mechanisms;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Engine.Input.Devices.XBox360
{
    public class XBox360Xbox360GamepadDevice : InputDevice, IXbox360Gamepad
    {
        protected Dictionary<Button, IInputButton> m_buttons = new Dictionary<Button, IInputButton>();
        protected Dictionary<Axis, IInputAxis> m_axis = new Dictionary<Axis, IInputAxis>();

        /// <summary>
        /// padIndex is ignored here; the maps stay empty until a subclass fills them.
        /// </summary>
        public XBox360Xbox360GamepadDevice(int padIndex)
        {
        }

        /// <summary>
        /// Always true, with no check of the pad.
        /// </summary>
        public bool IsConnected { get { return true; } }

        /// <summary>
        /// Throws KeyNotFoundException for a button the subclass did not add; Axis behaves the same
        /// way.
        /// </summary>
        public IInputButton Button(Button button)
        {
            return m_buttons[button];
        }

        public IInputAxis Axis(Axis axis)
        {
            return m_axis[axis];
        }

        /// <summary>
        /// Virtual and empty here; the Windows subclass does not override it.
        /// </summary>
        public virtual void Update()
        {
        }
    }

    public class XBox360Xbox360GamepadDeviceWin : XBox360Xbox360GamepadDevice
    {
        public XBox360Xbox360GamepadDeviceWin(int padIndex) : base(padIndex)
        {
            try
            {
                // Each button takes the pad index and a fixed button number, 0 through 9 in the
                // order listed.
                m_buttons.Add(Engine.Input.Devices.XBox360.Button.A, new GamepadButton(padIndex, 0));
                m_buttons.Add(Engine.Input.Devices.XBox360.Button.B, new GamepadButton(padIndex, 1));
                m_buttons.Add(Engine.Input.Devices.XBox360.Button.X, new GamepadButton(padIndex, 2));
                m_buttons.Add(Engine.Input.Devices.XBox360.Button.Y, new GamepadButton(padIndex, 3));
                m_buttons.Add(Engine.Input.Devices.XBox360.Button.LeftBumper, new GamepadButton(padIndex, 4));
                m_buttons.Add(Engine.Input.Devices.XBox360.Button.RightBumper, new GamepadButton(padIndex, 5));
                m_buttons.Add(Engine.Input.Devices.XBox360.Button.Back, new GamepadButton(padIndex, 6));
                m_buttons.Add(Engine.Input.Devices.XBox360.Button.Start, new GamepadButton(padIndex, 7));
                m_buttons.Add(Engine.Input.Devices.XBox360.Button.LeftStick, new GamepadButton(padIndex, 8));
                m_buttons.Add(Engine.Input.Devices.XBox360.Button.RightStick, new GamepadButton(padIndex, 9));

                // Axis names carry the pad index, so pad 1 reads axes such as XBox360Win1_DPadH,
                // which must exist in Unity's Input Manager.
                UnityInputAxis horizontal = new UnityInputAxis(string.Format("XBox360Win{0}_DPadH", padIndex));
                UnityInputAxis vertical = new UnityInputAxis(string.Format("XBox360Win{0}_DPadV", padIndex));

                // The D-pad buttons are derived from the same two axis objects that are stored as
                // DPadH and DPadV, testing with AlmostEquals against 1 or -1 and a tolerance of
                // 0.01.
                var up = new AxisButton(vertical, x => x.Value.AlmostEquals(1.0f, 0.01f));
                var down = new AxisButton(vertical, x => x.Value.AlmostEquals(-1.0f, 0.01f));
                var right = new AxisButton(horizontal, x => x.Value.AlmostEquals(1.0f, 0.01f));
                var left = new AxisButton(horizontal, x => x.Value.AlmostEquals(-1.0f, 0.01f));

                m_buttons.Add(Engine.Input.Devices.XBox360.Button.DPadUp, up);
                m_buttons.Add(Engine.Input.Devices.XBox360.Button.DPadDown, down);
                m_buttons.Add(Engine.Input.Devices.XBox360.Button.DPadLeft, left);
                m_buttons.Add(Engine.Input.Devices.XBox360.Button.DPadRight, right);
                m_axis.Add(Engine.Input.Devices.XBox360.Axis.DPadH, horizontal);
                m_axis.Add(Engine.Input.Devices.XBox360.Axis.DPadV, vertical);

                m_axis.Add(Engine.Input.Devices.XBox360.Axis.LeftStickH, new UnityInputAxis(string.Format("XBox360Win{0}_LeftAnalogH", padIndex)));
                m_axis.Add(Engine.Input.Devices.XBox360.Axis.LeftStickV, new UnityInputAxis(string.Format("XBox360Win{0}_LeftAnalogV", padIndex)));
                m_axis.Add(Engine.Input.Devices.XBox360.Axis.RightStickH, new UnityInputAxis(string.Format("XBox360Win{0}_RightAnalogH", padIndex)));
                m_axis.Add(Engine.Input.Devices.XBox360.Axis.RightStickV, new UnityInputAxis(string.Format("XBox360Win{0}_RightAnalogV", padIndex)));

                var leftTrigger = new UnityInputAxis(string.Format("XBox360Win{0}_LeftTrigger", padIndex));
                var rightTrigger = new UnityInputAxis(string.Format("XBox360Win{0}_RightTrigger", padIndex));

                m_axis.Add(Engine.Input.Devices.XBox360.Axis.LeftTrigger, leftTrigger);
                m_axis.Add(Engine.Input.Devices.XBox360.Axis.RightTrigger, rightTrigger);

                // A trigger counts as pressed only above 0.5: 0.6 presses it, exactly 0.5 does
                // not.
                m_buttons.Add(Engine.Input.Devices.XBox360.Button.LeftTrigger, new AxisButton(leftTrigger, axis => axis.Value > 0.5f));
                m_buttons.Add(Engine.Input.Devices.XBox360.Button.RightTrigger, new AxisButton(rightTrigger, axis => axis.Value > 0.5f));
            }

            catch (Exception)
            {
                // Whatever was added before the failure stays in the maps; later entries are
                // skipped.
                Debug.LogWarning("One or more axis were not defined.  Ensure that the correct entries exist in the Unity Input Manager.");
            }

            // Registration runs after the try, so the mechanisms that were created are still
            // registered even after a failure.
            foreach (KeyValuePair<Button, IInputButton> button in m_buttons)
            {
                AddMechanisms(button.Value);
            }

            foreach (KeyValuePair<Axis, IInputAxis> axis in m_axis)
            {
                AddMechanisms(axis.Value);
            }
        }
    }
}
