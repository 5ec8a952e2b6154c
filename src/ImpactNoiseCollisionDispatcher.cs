/*
 * Component added at runtime that forwards Unity's collision enter and stay messages to two
 * callbacks supplied by Create.
 */
using System;
using UnityEngine;

public class ImpactNoiseCollisionDispatcher : MonoBehaviour
{
    private Action<Collision> _collisionEnterCallback;
    private Action<Collision> _collisionStayCallback;

    protected void Start()
    {
        // An instance that was not made by Create has null callbacks. Invoking a null delegate in
        // the forwarding methods throws.
        if (_collisionStayCallback == null || _collisionEnterCallback == null)
        {
            Debug.LogError(string.Format("ImpactNoiseCollisionDispatcher has no callbacks assigned.  Perhaps it was loaded in the editor. {0}", gameObject.LongName()));
        }
    }

    protected void OnCollisionEnter(Collision collision)
    {
        _collisionEnterCallback(collision);
    }

    protected void OnCollisionStay(Collision collision)
    {
        _collisionStayCallback(collision);
    }

    public static void Create(GameObject parent, Action<Collision> collisionEnter, Action<Collision> collisionStay)
    {
        // AddComponent defers Start, so both callbacks are set before Start checks them.
        var comp = parent.AddComponent<ImpactNoiseCollisionDispatcher>();
        comp._collisionEnterCallback = collisionEnter;
        comp._collisionStayCallback = collisionStay;
    }
}
