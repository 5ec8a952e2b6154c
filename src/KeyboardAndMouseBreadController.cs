using UnityEngine;

/// <summary>
/// Drives the bread from the keyboard through the traversal context: its movement axes, a corner's
/// pivot key held to pivot, and the corner's grab gesture (a double press of its grab key).
/// Space presents the bread on the plate and Backspace resets it to the last checkpoint. A drag
/// with the left mouse button moves it too, full strength at the drag radius.
/// </summary>
public class KeyboardAndMouseBreadController : BreadGenericController
{
    [SerializeField]
    private float _dragRadius = 100f;

    private Vector3? m_dragStart;

    /// <summary>
    /// The drag from where the left button went down, in pixels; null while it is up.
    /// </summary>
    public Vector2? MouseInputDirection
    {
        get { return m_dragStart.HasValue ? (Vector2?)(Vector2)(Input.mousePosition - m_dragStart.Value) : null; }
    }

    /// <summary>
    /// The strength of the movement input, 0 to 1.
    /// </summary>
    public float MoveInputPct
    {
        get { return Mathf.Clamp01(CurrentMovementInput.magnitude); }
    }

    protected override Vector2 CurrentMovementInput
    {
        get
        {
            var keys = new Vector2(m_inputContext.Axis("horizontal").Value, m_inputContext.Axis("vertical").Value);
            return MouseInputDirection.HasValue ? Vector2.ClampMagnitude(keys + MouseInputDirection.Value / _dragRadius, 1f) : keys;
        }
    }

    protected override void Update()
    {
        base.Update();
        if (Input.GetMouseButtonDown(0))
        {
            m_dragStart = Input.mousePosition;
        }
        else if (!Input.GetMouseButton(0))
        {
            m_dragStart = null;
        }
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
