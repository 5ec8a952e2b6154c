/*
 * Combines a negative and a positive button into one axis reading of -1, 0 or 1; reading Value
 * samples the buttons first, while GetState only returns the last sample.
 */
using Engine.Input;

/// <summary>
/// An axis implemented as a pair of buttons.
/// </summary>
public class ButtonAxis : InputMechanism, IInputAxis
{
    IInputButton    m_negative;
    IInputButton    m_positive;

    AxisState       m_currentState;

    public ButtonAxis(IInputButton negative, IInputButton positive, bool invert = false)
    {
        m_negative = negative;
        m_positive = positive;
        Invert = invert;
    }

    public bool Invert { get; set; }

    public AxisState GetState
    {
        get { return m_currentState; }
    }

    public float Value
    {
        get {
            Sample();
            return m_currentState.Value;
        }
    }

    public override void Sample()
    {
        // Positive alone gives 1, negative alone -1, both or neither 0; Invert flips the sign.
        m_currentState.Value = (Invert ? -1 : 1) * ((m_positive.IsPressed ? 1 : 0) - (m_negative.IsPressed ? 1 : 0));
    }
}
