/*
 * The first collision frees every rigidbody under its parent from kinematic control and pushes
 * each with 0.8 times the collision's relative velocity. This object then detaches from that
 * parent, which must exist then, and the Detatched flag ignores every later collision.
 */
using UnityEngine;

public class DetatchableSuspendedObject : MonoBehaviour
{
    public bool Detatched;

    void OnCollisionEnter(Collision collision)
    {
        if (Detatched)
            return;

        Detatched = true;

        gameObject.transform.parent.EnumerateChildren((o) =>
        {
            var rigidbody = o.GetComponent<Rigidbody>();
            if (rigidbody != null)
            {
                rigidbody.isKinematic = false;

                // Apply balance force
                var localVel = collision.relativeVelocity;
                // Clamping only positive y means a hit with velocity (0, 5, 4) pushes (0, 0, 3.2),
                // while (0, -5, 4) pushes (0, -4, 3.2).
                if (localVel.y > 0)
                    localVel.y = 0;
                rigidbody.AddForce(localVel*0.8f, ForceMode.Impulse);
            }
        }, true);

        transform.parent = null;
    }
}
