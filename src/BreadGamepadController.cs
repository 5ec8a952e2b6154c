/*
 * Supplies the generic bread controller's inputs from a gamepad. Movement comes from the InControl
 * active device's left stick, and every button query goes through the generic gamepad in the input
 * context, reading false when there is none.
 */
using UnityEngine;
using InControl;

public class BreadGamepadController : BreadGenericController
{
    protected override Vector2 CurrentMovementInput
    {
        get { return InputManager.ActiveDevice.LeftStick.Vector; }
    }

    protected override bool IsResetButtonPressed
    {
        get { return m_inputContext.GenericGamepad != null && m_inputContext.GenericGamepad.Button(Engine.Input.Devices.Generic.Buttons.Action2).JustPressed; }
    }

    protected override bool IsAttemptingPivotOnCorner(BreadControl.BreadCorner corner)
    {
        // Pivot uses IsPressed, so it holds for as long as the button is down, while grab, reset
        // and present use JustPressed and fire once per press.
        return m_inputContext.GenericGamepad != null && m_inputContext.GenericGamepad.Button(corner.genericGamepadPivotButton).IsPressed;
    }

    protected override bool HasGrabButtonJustBeenPressedForCorner(BreadControl.BreadCorner corner)
    {
        return m_inputContext.GenericGamepad != null && m_inputContext.GenericGamepad.Button(corner.genericGamepadGrabButton).JustPressed;
    }

    protected override bool HasPresentOnPlateButtonJustBeenPressed
    {
        // Clicking either stick presents on the plate.
        get { return m_inputContext.GenericGamepad != null && (m_inputContext.GenericGamepad.Button(Engine.Input.Devices.Generic.Buttons.RightStick).JustPressed || m_inputContext.GenericGamepad.Button(Engine.Input.Devices.Generic.Buttons.LeftStick).JustPressed); }
    }
}
