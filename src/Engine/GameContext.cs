/*
 * A registry holding at most one Context per type key. Contexts are added and removed by type,
 * fetched with Get, tested with Query, and each one's Update is called from GameContext.Update.
 * The key is the compile-time T, not the object's runtime type, so a derived context added as
 * Add<Context>(x) is not found by Get<Derived>().
 */
using System;
using System.Collections.Generic;

namespace Engine
{
    public class GameContext
    {
        private Dictionary<Type, Context> m_contextsByType = new Dictionary<Type, Context>();

        public bool IsValid<T>() where T : Context
        {
            Context context;
            // Returns the same result as the parameterless Query<T>: false when nothing is
            // registered or the context is not valid.
            return m_contextsByType.TryGetValue(typeof(T), out context) && context.IsValid;
        }

        public bool Query<T>() where T : Context
        {
            Context context;
            m_contextsByType.TryGetValue(typeof(T), out context);
            return context != null && context.IsValid;
        }

        public bool Query<T>(Predicate<T> query) where T : Context
        {
            Context context;
            m_contextsByType.TryGetValue(typeof(T), out context);
            if (context == null || context.IsValid == false)
            {
                return false;
            }

            // The query runs only on a registered, valid context.
            return query(context as T);
        }

        public T Get<T>() where T : Context
        {
            Context context;
            m_contextsByType.TryGetValue(typeof(T), out context);
            // Returns null when nothing is registered under T.
            return context as T;
        }

        public void Add<T>(T context) where T : Context
        {
            if (m_contextsByType.ContainsKey(typeof(T)))
            {
                // A second Add with the same T throws, even when it is the same object.
                throw new Exception("Duplicate contexts declared.");
            }

            m_contextsByType.Add(typeof(T), context);
        }

        public void Remove<T>(T context) where T : Context
        {
            if (!m_contextsByType.ContainsKey(typeof(T)))
            {
                throw new Exception("Contexts not declared.");
            }

            // The argument is not compared; whatever is stored under T is removed.
            m_contextsByType.Remove(typeof(T));
        }

        public void Update()
        {
            // Contexts update in dictionary order. Adding or removing a context during this loop
            // makes the enumerator throw.
            foreach (KeyValuePair<Type, Context> pair in m_contextsByType)
            {
                pair.Value.Update();
            }
        }
    }
}
