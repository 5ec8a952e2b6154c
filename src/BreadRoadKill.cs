/*
 * The first BreadHitRoad signal switches DynamicRoad to moving the car and stops segment
 * recycling. It then kicks the bread's root rigidbody and unsubscribes, so this runs only once.
 */
using UnityEngine;
using ZenriVik;
using Engine.Messaging;

public class BreadRoadKill : MonoBehaviour
{
    public DynamicRoad Road;
    public float ImpactForce = 10.0f;

	void Awake()
	{
		LTGame.ListenForSignal<BreadHitRoad>(OnBreadHitRoad);
	}
	
	void OnBreadHitRoad (BreadHitRoad breadHitRoad)
	{
        Road.DisplaceCar = true;
        Road.RecycleRoad = false;
        // With the default ImpactForce of 10 the impulse is (0, 10, -1); only the upward part
        // scales with ImpactForce.
        breadHitRoad.Bread.Model.RootRigidbody.AddForce(-Vector3.forward + Vector3.up * ImpactForce, ForceMode.Impulse);

        LTGame.UnListenForSignal<BreadHitRoad>(OnBreadHitRoad);
	}
}
