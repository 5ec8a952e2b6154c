using Engine.Systems.FSM;

/// <summary>
/// The bread reached the driver in the epilogue.
/// </summary>
public class BreadTouchedBobSignal : IStateSignal
{
    public BobTheDriver Bob;

    public BreadTouchedBobSignal(BobTheDriver bob)
    {
        Bob = bob;
    }
}
