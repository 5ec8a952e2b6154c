using Engine.Systems.FSM;

/// <summary>
/// Sent to the game states when a collectable is picked up.
/// </summary>
public class CollectableAquired : IStateSignal, Engine.Messaging.ISignal
{
    public ZenriVik.Collectable Collectable;

    public CollectableAquired(ZenriVik.Collectable collectable)
    {
        Collectable = collectable;
    }
}
