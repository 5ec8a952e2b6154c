/*
 * Relays animation events to AnimNotify components and to code callbacks. When an event's object
 * parameter is a GameObject, each AnimNotify on it runs Handle with Target. Then the callbacks
 * registered through Listen for that notify's runtime type run, in the order they were added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnimEventListener : MonoBehaviour
{
    public GameObject Target;

    /// <summary>
    /// Keyed by exact type, because the lookup uses notify.GetType(). A callback registered for a
    /// base type therefore does not fire for a subclass component. Adding the same callback twice
    /// makes it run twice.
    /// </summary>
    private Dictionary<Type, List<Action>> m_listeners = new Dictionary<Type, List<Action>>();

    private void NewEvent(AnimationEvent animEvent)
    {
        OnAnimEvent(animEvent);
    }

    private void OnAnimEvent(AnimationEvent animEvent)
    {
        var go = animEvent.objectReferenceParameter as GameObject;
        if (go != null)
        {
            var notifies = go.GetComponents<AnimNotify>();
            foreach (var notify in notifies)
            {
                if (notify != null)
                {
                    notify.Handle(Target);

                    if (m_listeners.ContainsKey(notify.GetType()))
                    {
                        // The list is copied so that a callback can call Listen or Unlisten
                        // without changing the list that is being looped over.
                        var list = new List<Action>(m_listeners[notify.GetType()]);
                        foreach (var listener in list)
                        {
                            if (listener != null)
                            {
                                listener();
                            }
                        }
                    }
                }
            }
        }
    }

    public void Unlisten<T>(Action callback) where T : IAnimNotify
    {
        List<Action> list;

        if (m_listeners.TryGetValue(typeof(T), out list))
        {
            list.Remove(callback);
        }
    }

    public void Listen<T>(Action callback) where T : IAnimNotify
    {
        if (callback == null)
        {
            return;
        }

        List<Action> list;
        if (!m_listeners.TryGetValue(typeof(T), out list))
        {
            m_listeners.Add(typeof(T), new List<Action>());
        }

        list = m_listeners[typeof(T)];
        list.Add(callback);
    }
}
