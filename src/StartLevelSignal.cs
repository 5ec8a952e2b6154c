using Engine.Systems.FSM;

/// <summary>
/// Asks the game states to start a level of a mode.
/// </summary>
public class StartLevelSignal : IStateSignal, Engine.Messaging.ISignal
{
    public LTVenue Venue;

    public LTGameMode Mode;

    public StartLevelSignal(LTVenue venue, LTGameMode mode)
    {
        Venue = venue;
        Mode = mode;
    }
}
