/*
 * A non-generic helper builds one-entry parameter dictionaries. The generic EventSystem keeps a
 * list of listeners for each id value; AddListener and RemoveListener maintain these lists. Raise
 * calls every listener registered for the id with that id and a parameter dictionary. An exception
 * in one listener is logged, and the remaining listeners still run.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Engine.Core 
{
    public class EventSystem
    {
        public static Dictionary <string, object> NewDictionary(string key, object value)
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict[key] = value;
            return dict;
        }

    }

    /// <summary>
    /// T is limited to value types, such as enums, and is used as a dictionary key, so ids match by
    /// value equality.
    /// </summary>
    public class EventSystem<T> where T : struct
    {

        public delegate void EventListener(T id, Dictionary<string, object> parameters = null);

        private Dictionary<T, List<EventListener>> listeners;

        public EventSystem()
        {
            
            listeners = new Dictionary<T, List<EventListener>>();
        }

        public void Raise(T id, string onlyKey, object onlyValue)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            // Same as building the dictionary with EventSystem.NewDictionary and passing it to the
            // other overload.
            parameters[onlyKey] = onlyValue;
            Raise(id, parameters);
        }

        public void Raise(T id, Dictionary<string, object> parameters = null)
        {
            // Every raise is logged, even when no listener is registered for the id.
            Debug.Log("Sending event of type " + id.ToString());
            if (parameters == null)
            {
                // Listeners never receive null and can read from the dictionary without checking.
                parameters = new Dictionary<string, object>();
            }

            if (listeners.ContainsKey(id))
            {
                // kind of inefficient, but use a copy because callbacks can unregister themselves during iteration
                // --- 
                // also *might* not be as necessary to create the copy for this situation
                List<EventListener> invokations = new List<EventListener>(listeners[id]);

                foreach (EventListener listener in invokations)
                {
                    try
                    {
                        // AddListener does not reject null, so null entries can be in the list.
                        if (listener != null)
                        {
                            listener(id, parameters);
                        }
                    } catch (System.Exception e)
                    {
                        // A static method's delegate has a null Target, so its declaring type is
                        // named instead.
                        string target = listener.Target != null ? listener.Target.ToString() : listener.Method.DeclaringType.ToString();
                        Debug.LogError("Encountered exception invoking listener, \"" + target + "." + listener.Method.ToString() + "\" during game event \"" + id.ToString() + "\"");
                        Debug.LogException(e);
                    }
                }
            }

        }

        /// <summary>
        /// Adds a listener of the given identifier type
        /// </summary>
        /// <param name="id">Identifier.</param>
        /// <param name="listener">Listener as a method matching the delegate "EventSystem&lt;T&gt;.EventListener"</param>
        public void AddListener(T id, EventListener listener)
        {
            if (!listeners.ContainsKey(id))
            {
                listeners.Add(id, new List<EventListener>());
            }  
            // Duplicates are not checked: a listener added twice is called twice per Raise.
            listeners[id].Add(listener);
        }

        public void RemoveListener(T id, EventListener listener)
        {
            if (listeners.ContainsKey(id))
            {
                // List.Remove drops only the first match, so a listener added twice needs two
                // removals.
                listeners[id].Remove(listener);
                if (listeners[id].Count == 0)
                {
                    listeners.Remove(id); // optimization, don't leave empty lists
                }
            }
        }
    }
}
