using System;
using System.Collections.Generic;

using UnityEngine;

namespace Engine
{
  /// <summary>
  /// A state that a user interface element can be in, such as the Main Menu, Trolly Menu or Pause.
  /// </summary>
  /// <remarks>
  /// Activity states are managed by the <see cref="UIController"/>
  /// and are expected to have transitions to control when a state can transition to another state.
  /// </remarks>
  public abstract class UIActivity : MonoBehaviour, IActivity
  {
    /// <summary>
    /// All transitions not by their name.
    /// </summary>
    private List<UIActivityTransition> m_transitions = new List<UIActivityTransition>();

    /// <summary>
    /// All transitions by their name.
    /// </summary>
    private Dictionary<string, Action<string>> m_handlersByName = new Dictionary<string, Action<string>>();

    /// <summary>
    /// The controller that controls this activity.
    /// </summary>
    private readonly UIController m_controller;

    /// <summary>
    /// Ctor for a new Activity.
    /// </summary>
    /// <param name="name">The name of the activity.</param>
    protected UIActivity(string name, UIController controller)
    {
      this.m_controller = controller;
      this.Name = name;
    }

    /// <summary>
    /// Gets the name of this state.
    /// </summary>
    public string Name
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets a value indicating whether this activity is running in the controller.
    /// </summary>
    public bool IsRunning
    {
      get;
      private set;
    }

    /// <summary>
    /// Called when the containing <see cref="IActivityController"/> states this activity should update.
    /// </summary>
    protected virtual void OnUpdate()
    {
    }

    /// <summary>
    /// Called when this activity has been requested and is beginning, this typically
    /// means that the UI should be visible and input should be accepted.
    /// </summary>
    protected virtual void OnBegin()
    {
    }

    /// <summary>
    /// Called when this activity is ending, this typically means the UI
    /// should either disappear or window a different transition.
    /// </summary>
    protected virtual void OnEnd(UIActivity nextActivity)
    {
    }

    /// <summary>
    /// Called when this activity has been requested and beginning.
    /// </summary>
    public void Begin()
    {
      // A repeat Begin while running is ignored, so OnBegin runs once per Begin and End cycle.
      if (this.IsRunning)
      {
        return;
      }

      try
      {
        // IsRunning is set before OnBegin, so the activity counts as running even when OnBegin
        // throws; the exception is logged, not rethrown.
        this.IsRunning = true;
        this.OnBegin();
      }
      catch (Exception e)
      {
        Debug.LogError("Encountered error during begin on activity \"" + this.Name + "\". " + e.Message);
      }
    }

    /// <summary>
    /// Called when it is time for this activity to update.
    /// </summary>
    public void Update()
    {
      // As a MonoBehaviour, Unity also calls this every frame while enabled; it does nothing until
      // Begin has run.
      if (!this.IsRunning)
      {
        return;
      }

      try
      {
        this.OnUpdate();
      }
      catch (Exception e)
      {
        Debug.LogError("Encountered error during update on activity \"" + this.Name + "\"" + e.Message);
      }
    }

    /// <summary>
    /// Called when the containing <see cref="IActivityController"/> has decided this
    /// <see cref="IActivity"/> is ending and another task should be started.
    /// </summary>
    public void End(UIActivity nextActivity)
    {
      if (!this.IsRunning)
      {
        return;
      }

      try
      {
        // IsRunning clears only after OnEnd returns; if OnEnd throws, the activity stays running
        // and a later End calls OnEnd again.
        this.OnEnd(nextActivity);
        this.IsRunning = false;
      }
      catch (Exception e)
      {
        Debug.LogError("Encountered error during end on activity \"" + this.Name + "\"" + e.Message);
      }
    }

    /// <summary>
    /// Requests a new <see cref="UIActivity"/> to start.
    /// </summary>
    public bool RequestActivity(string activityName)
    {
      // Delegates to the controller given at construction and returns its result.
      return this.m_controller.RequestActivity(activityName);
    }

    /// <summary>
    /// Sends the specified signal to this activity.
    /// </summary>
    /// <param name="signal">The signal to send.</param>
    public void SendSignal(string signal)
    {
      Action<string> target;
      // Both sides lowercase with the current culture, so signal names match regardless of case;
      // the handler receives the signal as sent, and unknown signals are ignored.
      if (this.m_handlersByName.TryGetValue(signal.ToLower(), out target) && target != null)
      {
        target(signal);
      }
    }

    /// <summary>
    /// Registers a signal handler with this activity.
    /// </summary>
    /// <param name="signal">The signal to intercept.</param>
    /// <param name="handler">The handler to intercept the signal.</param>
    protected void AddSignalHandler(string signal, Action<string> handler)
    {
      // Add throws ArgumentException if a handler exists for this name in any casing; a null
      // signal throws NullReferenceException.
      this.m_handlersByName.Add(signal.ToLower(), handler);
    }

    /// <summary>
    /// Add a transition to this state. Transitions are used to define conditions
    /// between this activity and another activity.
    /// </summary>
    /// <param name="transitionState">The transition to add.</param>
    /// <remarks>Transitions are checked in the order in which they are added.</remarks>
    public void AddTransitions(IEnumerable<UIActivityTransition> transitions)
    {
      // Appended after existing ones; FindTransitions returns matches in the order they were
      // added.
      this.m_transitions.AddRange(transitions);
    }

    /// <summary>
    /// Adds multiple transitions to this activity.
    /// </summary>
    /// <param name="transition">The transition to add to this activity.</param>
    public void AddTransitions(params UIActivityTransition[] transition)
    {
      this.m_transitions.AddRange(transition);
    }
    
    /// <summary>
    /// A helper method to add new transitions to this activity, without creating the transition type.
    /// </summary>
    /// <param name="targetActivity">The activity to transition to.</param>
    /// <param name="transitionActions">The actions to apply before ending this activity.</param>
    public void AddTransition(UIActivity targetActivity, params UIAction[] transitionActions)
    {
      // The new transition goes to the end of the list, behind earlier ones.
      var transition = new UIActivityTransition(targetActivity);
      transition.AddActions(transitionActions);
      this.AddTransitions(transition);
    }

    /// <summary>
    /// Locates all registered transitions that match the specified query.
    /// </summary>
    /// <param name="predicate">The predicate for determining if a transition matches a query.</param>
    /// <param name="out_transitions">
    /// Receives a collection of all transitions that match the specified query. 
    /// If no transitions matched, then this value will be newly allocated with a count of 0.
    /// </param>
    /// <returns>True if any transitions matched, false otherwise.</returns>
    public bool FindTransitions(Predicate<UIActivityTransition> predicate, out List<UIActivityTransition> out_transitions)
    {
      // FindAll always returns a new list, empty when nothing matches, so out_transitions is never
      // null.
      out_transitions = this.m_transitions.FindAll(predicate);
      return out_transitions.Count != 0;
    }

    /// <summary>
    /// Override for detecting when this activity is about to be
    /// invoked by an action.
    /// </summary>
    public virtual void OnTransitioningTo()
    {
    }
  }
}
