// Stand-in for InControl's InputManager: no gamepad is attached, so the active device is the one
// with no input.
namespace InControl
{
    public static class InputManager
    {
        public static InputDevice ActiveDevice { get { return InputDevice.Null; } }
    }
}
