using Engine.Systems.FSM;

/// <summary>
/// A mode's calendar tab or cover was pointed at.
/// </summary>
public class GameModeSelectedSignal : IStateSignal
{
    public LTGameMode Mode;

    public GameModeSelectedSignal(LTGameMode mode)
    {
        Mode = mode;
    }
}
