/*
 * Base for every state of GameLogic's machine. The IState calls Init, Enter, Execute and Exit
 * forward to virtual hooks for subclasses. Handlers registered per signal type are dispatched by
 * OnSignal on the signal's exact runtime type, and each handler runs in its own try block.
 * GotoState and AttemptTransition do nothing while StateMachine is unset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Engine.Messaging;
using Engine.Systems.FSM;

namespace ZenriVik
{
    /// <summary>
    /// Base class for GameController's states
    /// </summary>
    public abstract class GameState : MonoBehaviour, IState<GameLogic.States>
    {
        /// <summary>
        /// Set by GameLogic.AddState when the state is registered.
        /// </summary>
        public LTGame Game { get; set; }
        /// <summary>
        /// Keyed by the exact signal class, so a subclass of a registered signal type finds no
        /// handler.
        /// </summary>
        private Dictionary<Type, Action<IStateSignal>> m_signalHandlers = new Dictionary<Type, Action<IStateSignal>>();

        public void Init()
        {
            OnInit();
        }
        public void Enter()
        {
            OnEnter();
        }
        public void Execute()
        {
            OnExecute();
        }
        public void Exit()
        {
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

        public IStateMachine<GameLogic.States> StateMachine { get; set; }

        public void GotoState(GameLogic.States state, bool force)
        {
            if ( StateMachine != null ) {
                StateMachine.Goto( state, force );
            }
        }

        public bool AttemptTransition(string transitionName)
        {
            // Returns false without trying when no machine is attached.
            return StateMachine != null && StateMachine.AttemptTransition( transitionName );
        }

        public void GotoState(GameLogic.States state)
        {
            if( StateMachine != null ) {
                StateMachine.Goto( state, false );
            }
        }

        protected void AddSignalHandler<TSignal>(Action<IStateSignal> handler)
            where TSignal : IStateSignal
        {
            // Repeated registrations for one type combine into a multicast delegate; registering
            // the same method twice makes it run twice.
            if( m_signalHandlers.ContainsKey( typeof( TSignal ) ) )
            {
                m_signalHandlers[typeof( TSignal )] += handler;
            }
            else
            {
                m_signalHandlers.Add( typeof( TSignal ), handler );
            }
        }

        public virtual void OnSignal(ISignal signal)
        {
            Action<IStateSignal> action;
            if( m_signalHandlers.TryGetValue( signal.GetType(), out action ) && action != null )
            {
                // Handlers are invoked one by one, so a handler that throws is logged and the rest
                // still run. Because DynamicInvoke is used, the logged exception wraps the
                // handler's own exception.
                Delegate[] clientHandlers = action.GetInvocationList();

                foreach( var handler in clientHandlers )
                {
                    try
                    {
                        // The key types are all IStateSignal types, so a signal that matches a key
                        // always casts successfully here.
                        handler.DynamicInvoke( signal as IStateSignal );
                    }
                    catch( Exception e )
                    {
                        Debug.LogException( e );
                    }
                }
            }
        }

        protected MonoBehaviour GetCameraEffect(string effectName)
        {
            // Looks up the component by its type name on the main camera and returns null when it
            // is absent.
            var camera = Game.MainCamera.GetComponent( effectName );
            if( camera != null )
            {
                return (MonoBehaviour) camera;
            }

            return null;
        }


    }

}
