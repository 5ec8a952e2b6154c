using Engine.Systems.FSM;

/// <summary>
/// Raised when the bread's edibility reaches zero; sent to the state machine and the messaging system.
/// </summary>
public class BreadBecameInedibleSignal : IStateSignal, Engine.Messaging.ISignal
{
    public BreadControl Bread;

    public BreadBecameInedibleSignal(BreadControl bread)
    {
        Bread = bread;
    }
}
