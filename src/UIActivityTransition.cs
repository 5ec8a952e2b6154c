using System;
using System.Collections.Generic;
using System.Linq;
using Engine;
using UnityEngine;

/// <summary>
/// A transition from one activity to another
/// </summary>
public class UIActivityTransition
{
    /// <summary>
    /// the states a transition action can be in for a run
    /// </summary>
    private enum RunState
    {
        None,
        Running,
        Complete,
        Fail
    }

    /// <summary>
    /// the actions to perform during an activity transition
    /// </summary>
    private List<UIAction> m_actions = new List<UIAction>();
    /// <summary>
    /// the conditions to satisfy before the transition is allowed to occur
    /// </summary>
    private List<Func<bool>> m_conditions = new List<Func<bool>>();
    /// <summary>
    /// the transition action run states
    /// </summary>
    private Dictionary<UIAction, RunState> m_states = new Dictionary<UIAction, RunState>();
    /// <summary>
    /// the target activity of a transition
    /// </summary>
    public UIActivity TargetActivity;
    /// <summary>
    /// the delegate called when all actions has completed
    /// </summary>
    private Action<UIActivityTransition> m_onCompleteAction;
    /// <summary>
    /// creates a new activity transition with a single action and a single condition
    /// </summary>
    public UIActivityTransition(UIActivity activity, UIAction action, Func<bool> condition) : this(activity)
    {
        AddActions(action);
        AddConditions(condition);
    }
    /// <summary>
    /// creates a new activity transition with several actions and a single condition
    /// </summary>
    public UIActivityTransition(UIActivity activity, UIAction[] actions, Func<bool> condition) : this(activity)
    {
        AddActions(actions);
        AddConditions(condition);
    }
    /// <summary>
    /// creates a new activity transition with a single action and several conditions
    /// </summary>
    public UIActivityTransition(UIActivity activity, UIAction action, Func<bool>[] conditions) : this(activity)
    {
        AddActions(action);
        AddConditions(conditions);
    }
    /// <summary>
    /// creates a new activity transition with several actions and several conditions
    /// </summary>
    public UIActivityTransition(UIActivity activity, UIAction[] actions, Func<bool>[] conditions) : this(activity)
    {
        AddActions(actions);
        AddConditions(conditions);
    }
    /// <summary>
    /// creates a new activity transition with the given actions
    /// </summary>
    public UIActivityTransition(UIActivity activity, params UIAction[] actions) : this(activity)
    {
        AddActions(actions);
    }
    /// <summary>
    /// creates a new activity transition
    /// </summary>
    /// <param name="activity">the activity to transition to</param>
    public UIActivityTransition(UIActivity activity)
    {
        TargetActivity = activity;
    }
    /// <summary>
    /// the conditions that must be satisfied before a transition is allowed
    /// </summary>
    public List<Func<bool>> Conditions
    {
        get
        {
            return m_conditions;

        }
    }
    /// <summary>
    /// adds predicate callbacks to the condition list
    /// </summary>
    /// <param name="conditions"></param>
    public void AddConditions(params Func<bool>[] conditions)
    {
        m_conditions.AddRange(conditions);
    }
    /// <summary>
    /// adds actions to the transition quque
    /// </summary>
    /// <param name="actions"></param>
    public void AddActions(params UIAction[] actions)
    {
        m_actions.AddRange(actions);
    }
    /// <summary>
    /// attempts to perform a transition
    /// </summary>
    /// <param name="onCompleteAction"></param>
    /// <returns></returns>
    public bool Attempt(Action<UIActivityTransition> onCompleteAction)
    {
        // Null conditions are skipped. The transition is refused as soon as any non-null condition
        // returns false, and an empty list always passes.
        if(Conditions.Any(delegate(Func<bool> condition)
        {
            return condition != null && !condition();
        }))
        {
            //called if any conditions are unmet 
            return false;
        }

        Execute(onCompleteAction);
        return true;
    }
    /// <summary>
    /// called when complete
    /// </summary>
    protected void OnCompleted()
    {
        // m_onCompleteAction is never assigned in this class, so this only calls back if a
        // subclass sets it.
        if(m_onCompleteAction != null)
            m_onCompleteAction(this);
    }
    /// <summary>
    /// loops through the transition action queue, looking for transition actions to execute, awaiting a complete state from each, before iterating
    /// </summary>
    /// <param name="onTransitionComplete"></param>
    public void Execute(Action<UIActivityTransition> onTransitionComplete)
    {
        // States are reset on every run, so the same transition can be executed again; adding the
        // same action twice would throw on Add.
        m_states.Clear();
        // Every non-null action gets a state entry before any is attempted, so the completion
        // check below can index m_states for any non-null action without a missing key.
        foreach (UIAction action in m_actions)
        {
            if (action != null)
                m_states.Add(action, RunState.None);
        }
        bool completed = false;
        // Every non-null action Complete or Fail (none when the list is empty or all null).
        Func<bool> allDone = () => m_actions.All(ranAction => ranAction == null
                                                              || m_states[ranAction] == RunState.Complete
                                                              || m_states[ranAction] == RunState.Fail);
        foreach (UIAction action in m_actions)
        {
            if (action != null)
            {
                m_states[action] = RunState.Running;
                var actionCopy = action;
                // Completion fires once every action is Complete or Fail. An action that fails to
                // start is marked Fail after its Attempt returns; the check after this loop covers
                // a run whose last action failed, or that had no action.
                var callback = new Action<UIAction>(delegate(UIAction completedAction)
                {
                    m_states[actionCopy] = RunState.Complete;
                    // Null entries in m_actions have no entry in m_states and are skipped.
                    if (!completed && allDone() && onTransitionComplete != null)
                    {
                        completed = true;
                        onTransitionComplete(this);
                    }
                });
                if (!action.Attempt(callback))
                {
                    Debug.LogWarning("Failed to perform transition action");
                    m_states[action] = RunState.Fail;
                }
            }
        }

        if (!completed && allDone() && onTransitionComplete != null)
        {
            completed = true;
            onTransitionComplete(this);
        }
    }
}
