/*
 * Lets a particle system ignite a GasStationPetrolSpill. When its particles hit an object carrying
 * one, the spill is ignited at the first collision point and this component removes itself.
 */
using UnityEngine;

public class SparkCollision : MonoBehaviour {

	protected void OnParticleCollision(GameObject collision) {
		GasStationPetrolSpill gasSpill = collision.GetComponent<GasStationPetrolSpill> ();

        if (gasSpill != null) {
            ParticleSystem ps = GetComponent<ParticleSystem>();
            int numCollisionEvents = ps.GetSafeCollisionEventSize();
            ParticleCollisionEvent[] collisionEvents = new ParticleCollisionEvent[numCollisionEvents];
            ps.GetCollisionEvents(collision, collisionEvents);

            // Only the first event's intersection is used. Destroy(this) removes just this script,
            // not the particle system.
            gasSpill.Ignition (collisionEvents [0].intersection);
            Destroy (this);
        }
	}
}
