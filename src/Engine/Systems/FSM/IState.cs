using Engine.Messaging;

namespace Engine.Systems.FSM
{
    /// <summary>
    /// A state of a StateMachine keyed by TKey.
    /// </summary>
    public interface IState<TKey>
    {
        /// <summary>
        /// Set by StateMachine.AddState.
        /// </summary>
        IStateMachine<TKey> StateMachine { get; set; }

        void Init();
        void Enter();
        void Execute();
        void Exit();
        void OnSignal(ISignal signal);
    }
}
