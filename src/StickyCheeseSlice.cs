/*
 * A collectable cheese slice that welds itself to whatever sticky surface its child surfaces
 * touch. On a reported stick it stops particle emission and removes the rigidbodies and colliders
 * on itself and its children. It then moves so its sticky surface lies on the other surface's
 * plane, facing it. Finally it takes the other surface's parent and calls Collect, and it returns
 * early once Collected is true, since StickySurface can report every physics step.
 */
using UnityEngine;

public class StickyCheeseSlice : ZenriVik.Collectable
{
    public Vector3 Offset = new Vector3(180, 0, 0);

    void Awake()
    {
        var stickySurfaces = GetComponentsInChildren<StickySurface>();

        foreach (var stickySurface in stickySurfaces)
        {
            stickySurface.OnStick += OnStickToSurface;
        }
    }

    private void OnStickToSurface(StickySurface stickySurface, StickySurface otherStickySurface)
    {
        if (Collected)
            return;

        Debug.Log("Stuck");

        var particles = GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < particles.Length; i++)
        {
            particles[i].enableEmission = false;
        }

        var rigidbody = GetComponent<Rigidbody>();
        // Making the body kinematic first stops motion at once, because Destroy only removes the
        // component at the end of the frame.
        rigidbody.isKinematic = true;
        rigidbody.useGravity = false;
        Destroy(rigidbody);

        // Projects the slice's position onto the other surface's local XZ plane: a local point
        // (0.3, 0.2, -0.1) becomes (0.3, 0, -0.1) before returning to world space.
        var hitPoint = otherStickySurface.transform.InverseTransformPoint(transform.position);
        hitPoint.y = 0;
        hitPoint = otherStickySurface.transform.TransformPoint(hitPoint);

        Debug.DrawLine(transform.position, hitPoint, Color.green, 10.0f);

        var collider = GetComponent<Collider>();
        if (collider != null) collider.enabled = false;

        gameObject.EnumerateChildren((o) =>
        {
            var collider2 = o.GetComponent<Collider>();
            if (collider2 != null) collider2.enabled = false;

            var rigidbody2 = o.GetComponent<Rigidbody>();
            if (rigidbody2 != null)
            {
                rigidbody2.isKinematic = true;
                rigidbody2.useGravity = false;
                Destroy(rigidbody2);
            }
        }, true);

        // Keeps the sticky surface's forward flattened onto the other surface, using the other
        // surface's up as up.
        var projectedForward = stickySurface.transform.forward.ProjectOnSurface(otherStickySurface.transform.up);
        var rotation = Quaternion.LookRotation(projectedForward, otherStickySurface.transform.up);
        
        // Offset is applied on top, and the default 180 degrees about X turns the sticky surface's
        // up against the other's up, which is the facing StickySurface tests for.
        transform.AlignPositionByChild(stickySurface.transform, hitPoint, rotation * Quaternion.Euler(Offset));
        transform.parent = otherStickySurface.transform.parent;

        Collect();
    }
}
