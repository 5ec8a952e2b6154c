/*
 * Each physics step a collider stays in this trigger, it pushes that bread body's CircuitRacer
 * along the surface's forward axis scaled by BoostForce.
 */
using UnityEngine;

public class BoosterSurface: MonoBehaviour
{
    public float BoostForce;
    
    private void OnTriggerStay(Collider collider)
    {
        BreadBody breadBody = BreadBody.Find(collider);
        var circuitRacer = breadBody? breadBody.GetComponent<CircuitRacer>() : null;
        if(circuitRacer != null)
        {
            circuitRacer.Boost(this.transform.forward*BoostForce);
        }
    }
}
