/*
 * Fires a timed push when hit hard. A collision whose relative speed exceeds _triggerForce
 * disables _collider, plays _particle and pushes _affectedBody along -transform.up for _duration
 * seconds, then stops the particles.
 */
using UnityEngine;
using System.Collections;

public class AddForceOverTime : MonoBehaviour
{
    [SerializeField]
    private Rigidbody _affectedBody;
    [SerializeField]
    private float _force;
    [SerializeField]
    private float _duration;
    [SerializeField]
    private ParticleSystem _particle;
    [SerializeField]
    private Collider _collider;
    [SerializeField]
    private float _triggerForce;

    private IEnumerator AddForceForSeconds(float seconds)
    {
        var t = 0f;
        // t grows after the check, so the last frame can pass seconds: with seconds 1 and frame
        // steps of 0.4, the force is applied three times, at t 0.4, 0.8 and 1.2.
        while( t < seconds )
        {
            t += Time.deltaTime;
            // Acceleration mode ignores the body's mass, and applying the push at this object's
            // position can also turn the body.
            _affectedBody.AddForceAtPosition(-transform.up * _force, transform.position, ForceMode.Acceleration);
            yield return null;
        }
        _particle.Stop();
    }

    void OnCollisionEnter(Collision collision)
    {
        if( collision.relativeVelocity.magnitude > _triggerForce )
        {
            _collider.enabled = false;
            StartCoroutine(AddForceForSeconds(_duration));
            _particle.Play();
        }
    }
}
