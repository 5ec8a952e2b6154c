/*
 * Keeps one Unity KeyCode per traversal action. The constructor fills in defaults, and every
 * SetBinding call raises Changed. Save hands the whole object to Preferences, and
 * TraversalInputContext reads keys through GetBinding.
 */
using ZenriVik;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TraversalKeyBindings
{
    public enum Actions
    {
        GrabTL,
        GrabTR,
        GrabBL,
        GrabBR,
        PivotTL,
        PivotTR,
        PivotBL,
        PivotBR,
        MoveForward,
        MoveBackward,
        MoveLeft,
        MoveRight
    }

    /// <summary>
    /// Once the constructor finishes, this holds an entry for all twelve Actions values, so
    /// GetBinding never misses a defined action.
    /// </summary>
    private Dictionary<Actions, KeyCode> m_binding = new Dictionary<Actions, KeyCode>();

    /// <summary>
    /// Raised after each SetBinding, including the twelve calls made in the constructor, before any
    /// handler can be attached.
    /// </summary>
    public event System.Action Changed;
    
    public TraversalKeyBindings()
    {
        SetBinding(Actions.GrabTL, KeyCode.Q);
        SetBinding(Actions.GrabTR, KeyCode.W);
        SetBinding(Actions.GrabBL, KeyCode.E);
        SetBinding(Actions.GrabBR, KeyCode.R);
        SetBinding(Actions.PivotTL, KeyCode.Alpha1);
        SetBinding(Actions.PivotTR, KeyCode.Alpha2);
        SetBinding(Actions.PivotBL, KeyCode.Alpha3);
        SetBinding(Actions.PivotBR, KeyCode.Alpha4);
        SetBinding(Actions.MoveForward, KeyCode.UpArrow);
        SetBinding(Actions.MoveBackward, KeyCode.DownArrow);
        SetBinding(Actions.MoveLeft, KeyCode.LeftArrow);
        SetBinding(Actions.MoveRight, KeyCode.RightArrow);
    }

    public KeyCode GetBinding(Actions action)
    {
        return m_binding[action];
    }
    
    public void Save()
    {
        Preferences.SaveKeyBindings(this);
    }

    public void SetBinding(Actions action, KeyCode key)
    {
        // Overwrites any earlier key. Nothing stops two actions from sharing one key.
        m_binding[action] = key;
        if (Changed != null)
        {
            Changed();
        }
    }

    public IList<Actions> SupportedActions
    {
        get
        {
            // ToList builds a new list each call, so editing the result leaves the bindings
            // unchanged.
            return m_binding.Keys.ToList();
        }
    }

    public Dictionary<Actions, KeyCode> Bindings
    {
        // Returns the live dictionary; writing through it does not raise Changed.
        get { return m_binding; }
    }
}
