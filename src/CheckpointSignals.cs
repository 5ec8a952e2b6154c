/*
 * Defines two message payloads for the state machine: a racer reaching a checkpoint, and a request
 * to reset a bread to its last checkpoint.
 */
using Engine.Messaging;
using Engine.Systems.FSM;

public class CheckpointReaced : IStateSignal
{
    public CheckpointMarkupBase Checkpoint;
    public CircuitRacer Bread;

    public CheckpointReaced(CheckpointMarkupBase checkpoint, CircuitRacer bread)
    {
        Checkpoint = checkpoint;
        Bread = bread;
    }
}

public class ResetPositionToLastCheckpoint: IStateSignal
{
    public BreadControl Bread;

    public ResetPositionToLastCheckpoint(BreadControl bread)
    {
        Bread = bread;
    }
}
