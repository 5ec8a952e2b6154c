using UnityEngine;

/// <summary>
/// Drives the bread from the keyboard through the traversal context: its movement axes, a corner's
/// pivot key held to pivot, and the corner's grab gesture (a double press of its grab key).
/// Space presents the bread on the plate and Backspace resets it to the last checkpoint.
/// </summary>
public class KeyboardAndMouseBreadController : BreadGenericController
{
    protected override Vector2 CurrentMovementInput
    {
        get { return new Vector2(m_inputContext.Axis("horizontal").Value, m_inputContext.Axis("vertical").Value); }
    }

    protected override bool IsResetButtonPressed
    {
        get { return Input.GetKeyDown(KeyCode.Backspace); }
    }

    protected override bool IsAttemptingPivotOnCorner(BreadControl.BreadCorner corner)
    {
        return Input.GetKey(m_inputContext.KeyboardBindings.GetBinding(corner.pivotAction));
    }

    protected override bool HasGrabButtonJustBeenPressedForCorner(BreadControl.BreadCorner corner)
    {
        return m_inputContext.IsPerforming(corner.gripGesture);
    }

    protected override bool HasPresentOnPlateButtonJustBeenPressed
    {
        get { return Input.GetKeyDown(KeyCode.Space); }
    }
}
