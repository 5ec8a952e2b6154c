using System;
using System.Collections.Generic;
using Engine.Messaging;
using Engine.Systems.FSM;
using UnityEngine;

public class State<T> : IState<T>
{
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

	protected virtual void OnInit() {}
	protected virtual void OnEnter() {}
	protected virtual void OnExecute() {}
	protected virtual void OnExit() {}

	public IStateMachine<T> StateMachine {
		get; set;
	}

	public void GotoState(T state, bool force = false)
	{
		if (StateMachine != null)
			StateMachine.Goto(state, force);
	}

	/// <summary>
	/// Returns false when the state has not been added to a machine.
	/// </summary>
	public bool AttemptTransition(string transitionName)
	{
		return StateMachine != null && StateMachine.AttemptTransition(transitionName);
	}

	/// <summary>
	/// Adds the signal handler for a specific signal.
	/// </summary>
	/// <typeparam name="TSignal">The type of event to listen for on this state.</typeparam>
	protected void AddSignalHandler<TSignal>(Action<IStateSignal> handler)
		where TSignal : IStateSignal
	{
		if (m_signalHandlers.ContainsKey(typeof(TSignal)))
			m_signalHandlers[typeof(TSignal)] += handler;
		else
			m_signalHandlers.Add(typeof(TSignal), handler);
	}

	/// <summary>
	/// Called when a signal has been sent to this state.
	/// </summary>
	/// <param name="signal">The signal message being sent.</param>
	public virtual void OnSignal(ISignal signal)
	{
		Action<IStateSignal> handler;
		// Lookup uses the exact runtime type of the signal, so handlers registered for a base or
		// interface type are not called.
		if (m_signalHandlers.TryGetValue(signal.GetType(), out handler))
		{
		if (handler != null)
			foreach (var signalHandler in handler.GetInvocationList())
			{
				try
				{
					// A signal that is not an IStateSignal reaches handlers as null.
					signalHandler.DynamicInvoke(new object[] { signal as IStateSignal });
				}
				catch(Exception e)
				{
					Debug.LogException(e);
				}
			}
		}
	}
}
