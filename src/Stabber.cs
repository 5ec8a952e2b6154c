/*
 * Pins this object to a non-Toast object it strikes point-first and fast enough, using a breakable
 * fixed joint, and allows a new stab once that joint breaks.
 */
using UnityEngine;

public class Stabber : MonoBehaviour {

    [SerializeField]
    private float _velocityRequired;

    [SerializeField]
    private Rigidbody _objectRigidbody;

    private bool _stabbed;

    [SerializeField]
    private float _jointBreakForce;

    [SerializeField]
    private float _stabAngleRange;

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.layer != LayerMask.NameToLayer("Toast"))
        {
            
            var dotProduct = Vector3.Dot(_objectRigidbody.transform.forward, collision.contacts[0].normal);

            // The dot product is -1 when forward points straight into the surface; with a range of
            // 36, hits are accepted up to -0.9.
            if (dotProduct >= -1f && dotProduct <= -1f+_stabAngleRange/360f)
            {
                if (collision.relativeVelocity.magnitude >= _velocityRequired && _stabbed == false)
                {
                    var f = transform.AddComponent<FixedJoint>();
                    if (collision.gameObject.GetComponent<Rigidbody>() != null)
                    {
                        f.connectedBody = collision.gameObject.GetComponent<Rigidbody>();
                    }
                    f.breakForce = _jointBreakForce;
                    _stabbed = true;
                }
            }
        }
    }

    void OnJointBreak(float breakForce)
    {
        // Clearing the flag lets the next qualifying hit create a fresh joint.
        _stabbed = false;
    }

    void Start() {

    }

    void Update() {

    }
}
