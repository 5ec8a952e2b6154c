/*
 * Serves as the common base of the main menu's screens. The state machine calls Init, Enter,
 * Execute and Exit, which keep IsActive and forward to virtual hooks that subclasses override,
 * while subclasses register signal handlers that OnSignal dispatches. IsActive is already true
 * inside OnEnter and already false inside OnExit.
 */
using System;
using System.Collections.Generic;
using Engine.Messaging;
using Engine.Systems.FSM;
using UnityEngine;

namespace ZenriVik.UI
{
    /// <summary>
    /// Base of the main menu's screens, the states of MainMenuNavigation. Signals reach the
    /// handlers added for their exact runtime type.
    /// </summary>
    public class MainMenuUIState : MonoBehaviour, IState<MainMenuStates>
    {
        private readonly Dictionary<Type, Action<IStateSignal>> m_signalHandlers = new Dictionary<Type, Action<IStateSignal>>();

        /// <summary>
        /// Assigned by MainMenuNavigation when the state is registered.
        /// </summary>
        public LTGame Game { get; set; }
        public MainMenuData Menu { get; set; }
        public IStateMachine<MainMenuStates> StateMachine { get; set; }

        /// <summary>
        /// True from Enter to Exit.
        /// </summary>
        public bool IsActive { get; private set; }

        public void Init()
        {
            OnInit();
        }

        public void Enter()
        {
            IsActive = true;
            OnEnter();
        }

        public void Execute()
        {
            OnExecute();
        }

        public void Exit()
        {
            IsActive = false;
            OnExit();
        }

        protected virtual void OnInit()
        {
        }

        protected virtual void OnEnter()
        {
        }

        protected virtual void OnExecute()
        {
        }

        protected virtual void OnExit()
        {
        }

        public void GotoState(MainMenuStates state)
        {
            StateMachine.Goto(state);
        }

        /// <summary>
        /// Handlers added for the same type are chained and run in the order they were added. A
        /// TSignal that is an interface never matches, since OnSignal looks up a signal's concrete
        /// runtime type.
        /// </summary>
        protected void AddSignalHandler<TSignal>(Action<IStateSignal> handler)
            where TSignal : IStateSignal
        {
            Action<IStateSignal> existing;
            m_signalHandlers.TryGetValue(typeof(TSignal), out existing);
            m_signalHandlers[typeof(TSignal)] = existing + handler;
        }

        public void OnSignal(ISignal signal)
        {
            Action<IStateSignal> handler;
            if (m_signalHandlers.TryGetValue(signal.GetType(), out handler))
            {
                // The cast cannot give null here, because every key is some TSignal, and every
                // TSignal implements IStateSignal.
                handler(signal as IStateSignal);
            }
        }
    }
}
