using System;
using ZenriVik;

/// <summary>
/// A player of the game and the control scheme it plays with.
/// </summary>
[Serializable]
public class Player
{
    public ControlSchemeSelection ControlSelection = new ControlSchemeSelection();

    /// <summary>
    /// The style of the bread's corner handles: the game has one player, so the single-player one.
    /// </summary>
    public BreadCornerUIStyles DetermineControlUIStyle()
    {
        return BreadCornerUIStyles.SinglePlayer;
    }
}
