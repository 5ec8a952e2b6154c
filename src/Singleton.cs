using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One instance per type, found, created or registered on first use.
/// </summary>
public static class Singleton
{
    private static readonly Dictionary<Type, object> m_instances = new Dictionary<Type, object>();

    /// <summary>
    /// The registered or scene instance of T; when there is none, a new object named after T is
    /// created to hold one.
    /// </summary>
    public static T GetOrCreateComponent<T>() where T : Component
    {
        var instance = Get<T>();
        if (instance == null)
        {
            instance = UnityEngine.Object.FindObjectOfType<T>();
        }

        if (instance == null)
        {
            instance = new GameObject(typeof(T).Name).AddComponent<T>();
        }

        Set(instance);
        return instance;
    }

    /// <summary>
    /// The instance registered for T, or null (a destroyed object counts as none).
    /// </summary>
    public static T Get<T>() where T : class
    {
        object instance;
        if (!m_instances.TryGetValue(typeof(T), out instance) || instance == null)
        {
            return null;
        }

        var unityObject = instance as UnityEngine.Object;
        return unityObject != null || !(instance is UnityEngine.Object) ? (T)instance : null;
    }

    public static void Set<T>(T instance) where T : class
    {
        m_instances[typeof(T)] = instance;
    }
}
