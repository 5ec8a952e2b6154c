using UnityEngine;
using Assets.Scripts.Core;
/// <summary>
/// Allows an object to be broken when 'smashed' by a force above defined threshold.
/// </summary>
public class SmashableEgg : MonoBehaviour, ISmashable {

    [SerializeField]
    private Transform Root;

    /// <summary>
    /// How hard the object needs to be hit to break in approx m/s.
    /// </summary>
    public float smashThreshold;
    public Transform smashPoint;
    public ShatteredEgg smashedPrefab;
    public bool inheritScale;
    public bool inheritVelocity;
    bool dead = false;

    [SerializeField]
    private string _maSoundFile;

    /// <summary>
    /// Collision data of the smasher
    /// </summary>
    public Collision Smasher { get; private set; }

    /// <summary>
    /// Callback for when the object has collided with another.
    /// </summary>
    /// <param name="collision"></param>
    protected void OnCollisionEnter(Collision collision)
    {
        if (collision.relativeVelocity.magnitude > smashThreshold && !dead)
        {
            // Forward faces the contact normal. The 90° tilt about X then maps the egg's local up
            // onto that normal.
            Quaternion rot = Quaternion.LookRotation(collision.contacts[0].normal) * Quaternion.Euler(90, 0, 0);

            Vector3 collisionPoint = collision.contacts[0].point;
            // Replaces the contact point with the closest point on the other collider's bounding
            // box.
            collisionPoint = collision.collider.ClosestPointOnBounds(collision.contacts[0].point);

            

            // The sound plays at smashPoint, not at the impact point.
            if (_maSoundFile != string.Empty)
            {
                GameServices.Try<IAudioService>(service =>
                {
                    service.Play3DSoundAtPosition(_maSoundFile, smashPoint.position);
                });
            }

            // Set before spawning so a second contact in the same step can't spawn another egg.
            dead = true;
            ShatteredEgg spawnedObject = (ShatteredEgg)Object.Instantiate(smashedPrefab, collisionPoint, rot);

            spawnedObject.EggBase.transform.AlignPositionByChild(
                spawnedObject.CentreBase,
                collisionPoint,
                rot);

            // Stored only for the editor gizmo.
            spawnedObjectPosition = collisionPoint;

            if (Root != null)
            {
                spawnedObject.EggBase.transform.parent = Root;
            }
            if (inheritVelocity)
            {
                foreach (Rigidbody r in spawnedObject.GetComponentsInChildren<Rigidbody>())
                {
                    // Every piece takes this egg's velocity, which needs a Rigidbody on this
                    // object.
                    r.velocity = GetComponent<Rigidbody>().velocity;
                }
            }
            if (inheritScale)
            {
                spawnedObject.EggBase.transform.localScale = transform.localScale;
            }
            Smasher = collision;

            // notify smashable object has smashed.
            ZenriVik.LTGame.Broadcast(new SmashableSmashedSignal(this, transform, spawnedObject.transform));

            // finally, destroy self
            Destroy(gameObject);
        }
    }

    Vector3 spawnedObjectPosition = Vector3.zero;

    private void OnDrawGizmos()
    {
        // Zero means nothing has spawned yet, so a smash exactly at the origin also draws nothing.
        if (spawnedObjectPosition != Vector3.zero)
        {
            Gizmos.color = new Color(1f, 1f, 0f, .25f);
            Gizmos.DrawSphere(spawnedObjectPosition, .2f);
        }
    }
}
