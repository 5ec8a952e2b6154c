// Stand-in for InControl's InputDevice: a gamepad's controls under their common names.
using System.Collections.Generic;

namespace InControl
{
    public class InputDevice
    {
        /// <summary>The device with no input, active while no gamepad is attached.</summary>
        public static readonly InputDevice Null = new InputDevice("None");

        readonly Dictionary<InputControlType, InputControl> m_controls = new Dictionary<InputControlType, InputControl>();

        public InputDevice(string name)
        {
            Name = name;
            LeftStick = new TwoAxisInputControl(LeftStickX, LeftStickY);
            RightStick = new TwoAxisInputControl(RightStickX, RightStickY);
            DPad = new TwoAxisInputControl(DPadLeft, DPadRight, DPadDown, DPadUp);
        }

        public string Name { get; private set; }

        public InputControl GetControl(InputControlType type)
        {
            InputControl control;
            if (!m_controls.TryGetValue(type, out control)) m_controls[type] = control = new InputControl();
            return control;
        }

        public InputControl Action1 { get { return GetControl(InputControlType.Action1); } }
        public InputControl Action2 { get { return GetControl(InputControlType.Action2); } }
        public InputControl Action3 { get { return GetControl(InputControlType.Action3); } }
        public InputControl Action4 { get { return GetControl(InputControlType.Action4); } }
        public InputControl LeftStickButton { get { return GetControl(InputControlType.LeftStickButton); } }
        public InputControl RightStickButton { get { return GetControl(InputControlType.RightStickButton); } }
        public InputControl LeftBumper { get { return GetControl(InputControlType.LeftBumper); } }
        public InputControl RightBumper { get { return GetControl(InputControlType.RightBumper); } }
        public InputControl LeftTrigger { get { return GetControl(InputControlType.LeftTrigger); } }
        public InputControl RightTrigger { get { return GetControl(InputControlType.RightTrigger); } }
        public InputControl DPadUp { get { return GetControl(InputControlType.DPadUp); } }
        public InputControl DPadDown { get { return GetControl(InputControlType.DPadDown); } }
        public InputControl DPadLeft { get { return GetControl(InputControlType.DPadLeft); } }
        public InputControl DPadRight { get { return GetControl(InputControlType.DPadRight); } }
        public InputControl LeftStickX { get { return GetControl(InputControlType.LeftStickX); } }
        public InputControl LeftStickY { get { return GetControl(InputControlType.LeftStickY); } }
        public InputControl RightStickX { get { return GetControl(InputControlType.RightStickX); } }
        public InputControl RightStickY { get { return GetControl(InputControlType.RightStickY); } }

        public TwoAxisInputControl LeftStick { get; private set; }
        public TwoAxisInputControl RightStick { get; private set; }
        public TwoAxisInputControl DPad { get; private set; }

        /// <summary>The first action button that is down, or an idle control.</summary>
        public InputControl AnyButton
        {
            get
            {
                // This stub checks only Action1 to Action4; InControl's AnyButton looks at every
                // button control.
                foreach (var control in new[] { Action1, Action2, Action3, Action4 }) if (control.State) return control;
                return GetControl(InputControlType.None);
            }
        }

        public bool MenuWasPressed
        {
            get { return GetControl(InputControlType.Start).WasPressed || GetControl(InputControlType.Back).WasPressed; }
        }
    }
}
