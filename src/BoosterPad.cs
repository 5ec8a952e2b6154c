/*
 * Each physics step that a CircuitRacer's rigidbody stays in this trigger, the racer is boosted
 * along the pad's forward axis times BoostForce.
 */
using UnityEngine;

public class BoosterPad : MonoBehaviour
{
    public float BoostForce;

    void OnTriggerStay(Collider collider)
    {
        var racer =  collider.attachedRigidbody != null ? collider.attachedRigidbody.GetComponent<CircuitRacer>() : null;
        
        if (racer != null)
        {
            racer.Boost(transform.forward * BoostForce);
        }
    }
}
