/*
 * Presents whatever device InControl currently reports as active as one gamepad. Each button,
 * stick axis and 2D stick is a small mechanism holding a lambda that reads
 * InControl.InputManager.ActiveDevice only when sampled, so the same objects follow a change of
 * active device. The constructor registers all of them with the device; lookups return the stored
 * objects, whose values stay as last read until the next sample.
 */
using Engine.Input.Devices.Controllers;
using Engine.Input.Devices.Mechanisms;
using System;
using System.Collections.Generic;
using System.Linq;
namespace Engine.Input.Devices.Generic
{
    public class GenericGamepad : InputDevice, IGenericConsoleGamepad
    {
        /// <summary>
        /// Lookups throw KeyNotFoundException for any key not added in the constructor.
        /// </summary>
        protected Dictionary<Buttons, IInputButton> m_buttons = new Dictionary<Buttons, IInputButton>();
        protected Dictionary<Axis1D, IInputAxis> m_axis1d = new Dictionary<Axis1D, IInputAxis>();
        protected Dictionary<Axis2D, IInputAxis2D> m_axis2d = new Dictionary<Axis2D, IInputAxis2D>();

        public GenericGamepad()
        {
            // The lambda is evaluated on each Sample, not here, so no device needs to be active at
            // construction.
            m_buttons.Add(Buttons.Action1, new InControlButton(() => { return InControl.InputManager.ActiveDevice.Action1; }));
            m_buttons.Add(Buttons.Action2, new InControlButton(() => { return InControl.InputManager.ActiveDevice.Action2; }));
            m_buttons.Add(Buttons.Action3, new InControlButton(() => { return InControl.InputManager.ActiveDevice.Action3; }));
            m_buttons.Add(Buttons.Action4, new InControlButton(() => { return InControl.InputManager.ActiveDevice.Action4; }));
            m_buttons.Add(Buttons.LeftStick, new InControlButton(() => { return InControl.InputManager.ActiveDevice.LeftStickButton; }));
            m_buttons.Add(Buttons.RightStick, new InControlButton(() => { return InControl.InputManager.ActiveDevice.RightStickButton; }));
            m_buttons.Add(Buttons.LeftBumper, new InControlButton(() => { return InControl.InputManager.ActiveDevice.LeftBumper; }));
            m_buttons.Add(Buttons.RightBumper, new InControlButton(() => { return InControl.InputManager.ActiveDevice.RightBumper; }));
            m_buttons.Add(Buttons.LeftTrigger, new InControlButton(() => { return InControl.InputManager.ActiveDevice.LeftTrigger; }));
            m_buttons.Add(Buttons.RightTrigger, new InControlButton(() => { return InControl.InputManager.ActiveDevice.RightTrigger; }));
            m_buttons.Add(Buttons.DPadUp, new InControlButton(() => { return InControl.InputManager.ActiveDevice.DPadUp; }));
            m_buttons.Add(Buttons.DPadDown, new InControlButton(() => { return InControl.InputManager.ActiveDevice.DPadDown; }));
            m_buttons.Add(Buttons.DPadLeft, new InControlButton(() => { return InControl.InputManager.ActiveDevice.DPadLeft; }));
            m_buttons.Add(Buttons.DPadRight, new InControlButton(() => { return InControl.InputManager.ActiveDevice.DPadRight; }));

            // Inside this class the simple name Axis1D resolves to the method of that name, so the
            // enum values are reached through the full namespace.
            m_axis1d.Add(Engine.Input.Devices.Generic.Axis1D.LeftStickH, new InControlRange(() => { return InControl.InputManager.ActiveDevice.LeftStickX; }));
            m_axis1d.Add(Engine.Input.Devices.Generic.Axis1D.LeftStickV, new InControlRange(() => { return InControl.InputManager.ActiveDevice.LeftStickY; }));
            m_axis1d.Add(Engine.Input.Devices.Generic.Axis1D.RightStickH, new InControlRange(() => { return InControl.InputManager.ActiveDevice.RightStickX; }));
            m_axis1d.Add(Engine.Input.Devices.Generic.Axis1D.RightStickV, new InControlRange(() => { return InControl.InputManager.ActiveDevice.RightStickY; }));

            m_axis2d.Add(Engine.Input.Devices.Generic.Axis2D.LeftStick, new InControl2DAxis(() => { return InControl.InputManager.ActiveDevice.LeftStick; }));
            m_axis2d.Add(Engine.Input.Devices.Generic.Axis2D.RightStick, new InControl2DAxis(() => { return InControl.InputManager.ActiveDevice.RightStick; }));
            m_axis2d.Add(Engine.Input.Devices.Generic.Axis2D.Dpad, new InControl2DAxis(() => { return InControl.InputManager.ActiveDevice.DPad; }));

            // Every entry of all three maps is passed to AddMechanisms.
            foreach(var pair in m_buttons)
            {
                AddMechanisms(pair.Value);
            }

            foreach (var pair in m_axis1d)
            {
                AddMechanisms(pair.Value);
            }

            foreach (var pair in m_axis2d)
            {
                AddMechanisms(pair.Value);
            }
        }

        /// <summary>
        /// Reads the active device's name at each access, so it can change between calls.
        /// </summary>
        public string Name { get { return InControl.InputManager.ActiveDevice.Name; } }

        public IInputButton Button(Buttons button)
        {
            return m_buttons[button];
        }

        public IInputAxis Axis1D(Axis1D axis)
        {
            return m_axis1d[axis];
        }

        public IInputAxis2D Axis2D(Axis2D axis)
        {
            return m_axis2d[axis];
        }

        /// <summary>
        /// Always true, whatever InControl reports.
        /// </summary>
        public bool IsConnected { get { return true; } }

        public bool AnyButton(Predicate<IInputButton> query)
        {
            // Checks only the buttons registered above, stopping at the first match; with no match
            // it returns false.
            return m_buttons.Any(pair => query(pair.Value));
        }

        /// <summary>
        /// Caches the active device's two-axis control as a Vector2; X, Y and Value return the
        /// cached copy.
        /// </summary>
        private class InControl2DAxis : IInputAxis2D
        {
            Func<InControl.TwoAxisInputControl> m_control;
            Axis2DState m_currentState;

            public InControl2DAxis(Func<InControl.TwoAxisInputControl> control)
            {
                m_control = control;
            }

            public float X
            {
                get { return Value.x; }
            }

            public float Y
            {
                get { return Value.y; }
            }

            public UnityEngine.Vector2 Value
            {
                get { return m_currentState.Value; }
            }

            public Axis2DState GetState
            {
                get { return m_currentState; }
            }

            public void Sample()
            {
                // Calls the lambda each time, so it reads the device active at that moment.
                m_currentState.Value = m_control().Vector;
            }
        }

        /// <summary>
        /// Same pattern for a single axis: Sample stores the control's Value, and the getters
        /// return that stored number.
        /// </summary>
        class InControlRange : IInputAxis
        {
            Func<InControl.InputControl> m_control;
            AxisState m_currentState;

            public InControlRange(Func<InControl.InputControl> control)
            {
                m_control = control;
            }

            public float Value
            {
                get
                {
                    return m_currentState.Value;
                }
            }

            public void Sample()
            {
                m_currentState.Value = m_control().Value;
            }

            public AxisState GetState
            {
                get { return m_currentState; }
            }
        }

        /// <summary>
        /// Button whose press state comes from an InControl control's State.
        /// </summary>
        private class InControlButton : Button
        {
            Func<InControl.InputControl> m_control;

            public InControlButton(Func<InControl.InputControl> control)
            {
                m_control = control;
            }

            public override void Sample()
            {
                // The base sample runs first and the press value is written after it, so
                // CurrentState ends holding this sample's InControl state.
                base.Sample();
                CurrentState.IsPressed = m_control().State;
            }
        }
    }
}
