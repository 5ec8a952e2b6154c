using Engine.Messaging;

namespace Engine.Systems.FSM
{
    /// <summary>
    /// A signal meant for the current state of a state machine.
    /// </summary>
    public interface IStateSignal : ISignal
    {
    }
}
