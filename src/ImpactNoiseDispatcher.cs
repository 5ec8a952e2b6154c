/*
 * Waits until three seconds after level load, then attaches an ImpactNoiseCollisionDispatcher. Its
 * enter and stay callbacks hand each collision to the ImpactNoise on every distinct collider
 * object of this body named in the contacts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Forwards OnCollisionEnter and OnCollisionStay to the ImpactNoise components on the colliders that were hit
public class ImpactNoiseDispatcher : MonoBehaviour
{
    protected void Start()
    {
        StartCoroutine(CreateImpactNoiseCollisionDispatcher());
    }

    private IEnumerator CreateImpactNoiseCollisionDispatcher()
    {
        while (Time.timeSinceLevelLoad < 3)
        {
            yield return null;
        }

        ImpactNoiseCollisionDispatcher.Create(gameObject, NotifyColliders, NotifyColliders);
    }

    private static void NotifyColliders(Collision collision)
    {
        // A set ensures that a collider object with several contact points is checked only once
        // per collision message.
        var collidersToNotify = new HashSet<GameObject>();

        foreach (var contact in collision.contacts)
        {
            // thisCollider is the collider on this object's side of the contact, which can be a
            // child collider.
            collidersToNotify.Add(contact.thisCollider.gameObject);
        }

        foreach (var gameObject in collidersToNotify)
        {
            // Collider objects without an ImpactNoise are skipped.
            var noise = gameObject.GetComponent<ImpactNoise>();
            if (noise != null)
            {
                noise.CheckNoise(collision);
            }
        }
    }
}
