// Stand-in for InControl's InputControl: one button or axis of a device; reads as idle, as no
// gamepad is attached.
namespace InControl
{
    public class InputControl
    {
        public float Value { get; internal set; }
        public bool State { get { return Value != 0f; } }
        public bool WasPressed { get; internal set; }

        public static implicit operator bool(InputControl control) { return control.State; }
    }
}
