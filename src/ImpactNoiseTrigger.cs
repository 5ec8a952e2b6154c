/*
 * Passes collisions on this object to the ImpactNoise on its parent transform, which is looked up
 * once in Start.
 */
using UnityEngine;

public class ImpactNoiseTrigger : MonoBehaviour {
    private ImpactNoise impactN;

    private void Start()
    {
        impactN = transform.parent.GetComponent<ImpactNoise>();
    }

    protected void OnCollisionEnter(Collision collision)
    {    
        impactN.CheckNoise(collision);
    }

    protected void OnCollisionStay(Collision collision)
    {
        impactN.CheckNoise(collision);
    }
}
