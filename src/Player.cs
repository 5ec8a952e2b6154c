using System;
using ZenriVik;

/// <summary>
/// A player of the game and the control scheme it plays with.
/// </summary>
[Serializable]
public class Player
{
    public ControlSchemeSelection ControlSelection = new ControlSchemeSelection();
}
