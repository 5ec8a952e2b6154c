using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Helpers used across the game: null-safe invocation, component look-up and naming.
/// </summary>
public static class GameExtensions
{
    /// <summary>
    /// Calls the action when it has listeners; a null action does nothing.
    /// </summary>
    public static void SafeInvoke(this Action action)
    {
        if (action != null)
        {
            action();
        }
    }

    public static void SafeInvoke<T>(this Action<T> action, T value)
    {
        if (action != null)
        {
            action(value);
        }
    }

    /// <summary>
    /// Destroys the object unless it is null or already destroyed.
    /// </summary>
    public static void SafeDestroy(this GameObject gameObject)
    {
        if (gameObject)
        {
            Object.Destroy(gameObject);
        }
    }

    /// <summary>
    /// Returns the component of type T on the object, adding one when there is none.
    /// </summary>
    public static T EnsureComponent<T>(this GameObject gameObject) where T : Component
    {
        var component = gameObject.GetComponent<T>();
        return component != null ? component : gameObject.AddComponent<T>();
    }

    /// <summary>
    /// Fills the reference from the object unless it is already set, adding the component when
    /// the object has none.
    /// </summary>
    public static T EnsureComponent<T>(this GameObject gameObject, ref T component) where T : Component
    {
        if (component == null)
        {
            component = gameObject.EnsureComponent<T>();
        }

        return component;
    }

    /// <summary>
    /// Calls the action with the component of type T, when the object has one.
    /// </summary>
    public static void TryComponent<T>(this Component component, Action<T> action) where T : Component
    {
        var found = component.GetComponent<T>();
        if (found != null)
        {
            action(found);
        }
    }

    /// <summary>
    /// The object's path in the hierarchy, such as "Root/Child/Leaf".
    /// </summary>
    public static string LongName(this GameObject gameObject)
    {
        var parent = gameObject.transform.parent;
        return parent == null ? gameObject.name : parent.gameObject.LongName() + "/" + gameObject.name;
    }

    /// <summary>
    /// Calls the action on each child of the object, and on their children too when recursive.
    /// </summary>
    public static void EnumerateChildren(this GameObject gameObject, Action<GameObject> action, bool recursive)
    {
        foreach (Transform child in gameObject.transform)
        {
            action(child.gameObject);
            if (recursive)
            {
                child.gameObject.EnumerateChildren(action, true);
            }
        }
    }

    /// <summary>
    /// Moves and turns the transform so that its descendant child ends at the given position and
    /// rotation, such as a road segment placed by its connector.
    /// </summary>
    public static void AlignPositionByChild(this Transform transform, Transform child, Vector3 position, Quaternion rotation)
    {
        var childToParent = Quaternion.Inverse(child.rotation) * transform.rotation;
        transform.rotation = rotation * childToParent;
        transform.position += position - child.position;
    }

    /// <summary>
    /// Adds a component to the component's game object.
    /// </summary>
    public static T AddComponent<T>(this Component component) where T : Component
    {
        return component.gameObject.AddComponent<T>();
    }

    public static void EnumerateChildren(this Transform transform, Action<GameObject> action, bool recursive = false)
    {
        transform.gameObject.EnumerateChildren(action, recursive);
    }

    /// <summary>
    /// Calls the action on every component of the type on the object and its descendants.
    /// </summary>
    public static void EnumerateWithChildren<T>(this GameObject gameObject, Action<T> action)
    {
        foreach (T component in gameObject.GetComponentsInChildren<T>(true))
        {
            action(component);
        }
    }

    /// <summary>
    /// Instantiates the prefab under the game object.
    /// </summary>
    public static T Spawn<T>(this GameObject parent, T prefab) where T : Component
    {
        T instance = Object.Instantiate(prefab);
        instance.transform.SetParent(parent.transform, false);
        return instance;
    }

    public static void ParentTo(this Component component, Component parent, bool worldPositionStays = true)
    {
        component.transform.SetParent(parent.transform, worldPositionStays);
    }

    public static void ParentTo(this GameObject gameObject, Component parent, bool worldPositionStays = true)
    {
        gameObject.transform.SetParent(parent.transform, worldPositionStays);
    }

    public static void ParentTo(this Component component, GameObject parent, bool worldPositionStays)
    {
        component.transform.SetParent(parent.transform, worldPositionStays);
    }

    /// <summary>
    /// Moves and turns the transform onto the target's position and rotation.
    /// </summary>
    public static void AlignTo(this Transform transform, Transform target)
    {
        transform.position = target.position;
        transform.rotation = target.rotation;
    }

    /// <summary>
    /// The vector with its part along the surface normal removed.
    /// </summary>
    public static Vector3 ProjectOnSurface(this Vector3 vector, Vector3 normal)
    {
        Vector3 n = normal.normalized;
        return vector - n * Vector3.Dot(vector, n);
    }

    /// <summary>
    /// The value, with its sign flipped at random half the time.
    /// </summary>
    public static float RandomSign(this float value)
    {
        return UnityEngine.Random.value < 0.5f ? -value : value;
    }

    public static float DistanceTo(Vector3 from, Vector3 to)
    {
        return Vector3.Distance(from, to);
    }
}
