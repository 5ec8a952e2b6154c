/*
 * On its first collision, every rigidbody found under its parent becomes non-kinematic and gets an
 * impulse from the collision's relative velocity, and then this object leaves that parent. It
 * needs a parent at that moment, and the Detatched flag makes later collisions do nothing.
 */
using UnityEngine;

public class CollectableCheese : MonoBehaviour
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
                // Upward velocity is dropped but downward is kept, so a relative velocity of (2,
                // 3, -1) becomes an impulse of (1.6, 0, -0.8).
                if (localVel.y > 0)
                    localVel.y = 0;
                rigidbody.AddForce(localVel*0.8f, ForceMode.Impulse);
            }
        }, true);

        transform.parent = null;
    }
}
