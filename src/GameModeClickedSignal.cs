using Engine.Systems.FSM;

/// <summary>
/// A mode's calendar tab or cover was clicked.
/// </summary>
public class GameModeClickedSignal : IStateSignal
{
    public LTGameMode Mode;

    public GameModeClickedSignal(LTGameMode mode)
    {
        Mode = mode;
    }
}
