/*
 * Adds a component to a sound's GameObject whose OnDestroy runs the stored callback when that
 * object is destroyed.
 */
using System;
using UnityEngine;

public class AudioDestroyCallback : MonoBehaviour
{
    Action _callback = null;

    public static void Create(GameObject parent, Action callback)
    {
        var dc =  parent.AddComponent<AudioDestroyCallback>();
        dc._callback = callback;
    }

    void OnDestroy()
    {
        _callback();
    }
}
