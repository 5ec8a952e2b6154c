/*
 * Finite state machine over keyed state objects: AddState registers each and links it back to this
 * machine, Run calls Init on all of them once, and Goto or named transitions switch states,
 * calling Exit on the old one before Enter on the new. Update executes the current state and logs
 * its exceptions instead of rethrowing; signals go to the current state only.
 */
using Engine.Messaging;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Engine.Systems.FSM
{
	public class StateMachine<TKey, TState> : IStateMachine<TKey>
		where TKey		: struct
		where TState	: class, IState<TKey>
	{
		protected bool m_stateAssigned = false;
		protected bool m_isRunning = false;

		protected TKey m_currentStateKey;
		protected TState m_currentState;
		protected Dictionary<TKey, TState> m_statesByKey = new Dictionary<TKey, TState>();

		public TState CurrentStateObject
		{
			get { return m_currentState; }
		}

		public TKey CurrentState
		{
			get { return m_currentStateKey; }
			private set
			{
				TState instance;
				// Switching to a key never passed to AddState throws before any Exit runs, so the
				// current state stays unchanged.
				if (!m_statesByKey.TryGetValue(value, out instance))
					throw new Exception(string.Format("State \"{0}\" has not been assigned.", value));

				if (m_currentState != null)
					m_currentState.Exit();

				m_currentStateKey = value;
				m_currentState = instance;

				if (m_currentState != null)
					m_currentState.Enter();

				m_stateAssigned = true;
			}
		}

		private Dictionary<TKey, Dictionary<string, TKey>> m_transitionTable = new Dictionary<TKey, Dictionary<string, TKey>>();

		public void SendSignal(ISignal signal)
		{
			if (m_currentState != null)
				m_currentState.OnSignal(signal);
		}

		public void Update()
		{
			try
			{
				if (m_currentState != null)
					m_currentState.Execute();
			}
			catch(Exception e)
			{
				Debug.Log(string.Format("Encountered error while executing state \"{0}\"", m_currentStateKey));
				Debug.LogException(e);
			}
		}

		public void AddState(TKey key, TState state)
		{
			if (m_statesByKey.ContainsKey(key))
				throw new ArgumentException(string.Format("A state handler has already been assigned for the state \"{0}\".", key));

			if (state == null)
				throw new ArgumentNullException("state");

			state.StateMachine = this;
			m_statesByKey.Add(key, state);
		}

		public void Goto(TKey state, bool force = false)
		{
			// The first Goto always assigns, even when the key equals the default(TKey) already
			// held in m_currentStateKey; later calls for the current key are ignored unless
			// forced.
			force |= !m_stateAssigned;
			if (force || !state.Equals(CurrentState))
				CurrentState = state;
		}

		public void Run()
		{
			if (m_isRunning)
				return;

			foreach (var kvp in m_statesByKey)
				kvp.Value.Init();

			m_isRunning = true;
		}

		public void AddTransition(string name, TKey from, TKey to)
		{
			Dictionary<string, TKey> transitions;
			if (!m_transitionTable.TryGetValue(from, out transitions))
				transitions = new Dictionary<string, TKey>();

			// Names are lowercased here and in AttemptTransition, so "Open" and "open" are the
			// same transition; adding the same name from the same state again replaces its target.
			transitions[name.ToLower()] = to;
			m_transitionTable[from] = transitions;
		}

		public bool AttemptTransition(string name)
		{
			Dictionary<string, TKey> transitions;
			TKey nextState;

			if (m_transitionTable.TryGetValue(m_currentStateKey, out transitions))
			{
				if (transitions.TryGetValue(name.ToLower(), out nextState))
				{
					// Forced, so a transition leading back to the current state still runs its
					// Exit and Enter.
					Goto(nextState, true);
					return true;
				}
			}

			Debug.LogWarning(string.Format("Unable to find transition \"{0}\" from state \"{1}\".", name, m_currentState));
			return false;
		}
	}
}
