/*
 * Raises OnStick(this, other) when this trigger overlaps a StickySurface on the StickySurface
 * layer while facing it. It fires on entry and again every physics step the overlap lasts, so
 * subscribers must ignore repeats.
 */
using UnityEngine;
using System;

public class StickySurface : MonoBehaviour
{
    public float MaxAngle = 90.0f;

    public event Action<StickySurface, StickySurface> OnStick;

    void OnTriggerEnter(Collider other)
    {
        OnTriggerStay(other);
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.layer != LayerMask.NameToLayer("StickySurface"))
            return;

        var otherStickySurface = other.gameObject.GetComponent<StickySurface>();

        if (otherStickySurface == null)
            return;

        // Vertical
        float angle = Vector3.Angle(transform.up, -otherStickySurface.transform.up);

        // Exactly face-to-face gives an angle of 0. With MaxAngle 90, any pair whose up vectors
        // are at least at right angles to each other passes.
        if (angle <= MaxAngle)
        {
            if (OnStick != null)
                OnStick(this, otherStickySurface);
        }
    }
}
