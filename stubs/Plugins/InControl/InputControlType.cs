// Stand-in for InControl's InputControlType: the names of a device's controls.
namespace InControl
{
    public enum InputControlType
    {
        None,
        LeftStickX, LeftStickY, LeftStickButton,
        RightStickX, RightStickY, RightStickButton,
        DPadUp, DPadDown, DPadLeft, DPadRight,
        LeftTrigger, RightTrigger, LeftBumper, RightBumper,
        Action1, Action2, Action3, Action4,
        Back, Start, Select, Share
    }
}
