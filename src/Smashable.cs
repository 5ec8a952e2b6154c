using UnityEngine;

using Assets.Scripts.Core;

using ZenriVik;


/// <summary>
/// Broadcast once per smash. Old still refers to the object that is about to be destroyed.
/// </summary>
public class SmashableSmashedSignal : Engine.Systems.FSM.IStateSignal, Engine.Messaging.ISignal
{
    /// <summary>
    /// The old transform of the smashable game object.
    /// </summary>
    public Transform Old;
    /// <summary>
    /// The new transform of the smashable game object.
    /// </summary>
    public Transform New;
    /// <summary>
    /// The smashable object that was smashed.
    /// </summary>
    public ISmashable Smashable;

    public SmashableSmashedSignal(ISmashable smashable, Transform oldTransform, Transform newTransform)
    {
        Old = oldTransform;
        New = newTransform;
        this.Smashable = smashable;
    }
}

/// <summary>
/// Allows an object to be broken when 'smashed' by a force above defined threshold.
/// </summary>
public class Smashable : MonoBehaviour, ISmashable
{
    /// <summary>
    /// Collisions in the first 3 seconds after a level loads never smash.
    /// </summary>
    private const float GracePeriodFromLevelLoad = 3f;

    [SerializeField]
    private Transform Root;

    [SerializeField]
    private string _maSoundFile;

    [SerializeField]
    private bool _isCheckpoint;

    /// <summary>
    /// How hard the object needs to be hit to break in approx m/s.
    /// </summary>
    public  float smashThreshold;
    public  Transform smashPoint;
    public  Transform smashedPrefab;
    public  bool inheritScale;
    public bool dead = false;
    [SerializeField]
    private float _smashScalar = 1f;
    [SerializeField]
    private float _explosionRadius = 1f;

    /// <summary>
    /// Collision data of the smasher.
    /// </summary>
    public Collision Smasher { get; private set; }

    /// <summary>
    /// Smash the object, effectively destroying it and spawning the appropriate
    /// smashed object in its place.
    /// </summary>
    public void Smash()
    {
        // Throws rather than destroying the object with nothing spawned in its place.
        if (smashedPrefab == null) throw new System.NullReferenceException("smashedPrefab");

        // Returns without spawning anything and the object stays intact. A dead flag already set
        // by the caller stays true.
        if (!LTGame.Instance || !LTGame.Instance.CurrentLevel)
        {
            // Can't smash outside of a level.
            return;
        }

        var spawnedPrefab = GameServices.Get<ISpawner>().Spawn<Transform>(
            smashedPrefab,
            smashPoint.position,
            smashPoint.rotation);

        // An empty name skips the sound. A sound that can't be found only logs a warning, and the
        // smash still goes ahead.
        if (_maSoundFile != string.Empty)
        {
            IAudioHandle audioHandle = GameServices.Get<IAudioService>().Play3DSoundAtPosition(_maSoundFile, smashPoint.position);
            if (!audioHandle.Active)
            {
                Debug.LogWarning("Couldn't find smash sound for \"" + gameObject.name + "\"");
            }
        }
        
        if (Root != null)
        {
            spawnedPrefab.parent = Root;
        }
        var rigidbodies = spawnedPrefab.GetComponentsInChildren<Rigidbody>();

        foreach (Rigidbody r in rigidbodies)
        {
            // Normal pieces keep the original's velocity. Checkpoint pieces are blown out from
            // smashPoint by _smashScalar over _explosionRadius.
            if (!_isCheckpoint)
            {
                r.velocity = GetComponent<Rigidbody>().velocity;
            }
            else
            {
                r.AddExplosionForce(_smashScalar, smashPoint.position, _explosionRadius);
            }
        }


        if (inheritScale)
        {
            spawnedPrefab.localScale = transform.localScale;
        }
        // Notify smashable object has smashed.
        gameObject.SendMessage("ShowBlob", SendMessageOptions.DontRequireReceiver);

        // Sent before Destroy. Unity destroys at the end of the frame, so listeners can still read
        // Old.
        LTGame.Broadcast(new SmashableSmashedSignal(this, transform, spawnedPrefab.transform));

        // Finally destroy the original smashable object.
        Destroy(gameObject);
    }

    /// <summary>
    /// Callback for when the object has collided with another.
    /// </summary>
    /// <param name="collision"></param>
    protected void OnCollisionEnter(Collision collision)
    {
        if (!LTGame.Instance || LTGame.Instance.CurrentMode == LTGameMode.Undefined) return;

        // Zero gravity divides the threshold by ten, so 5 m/s becomes 0.5.
        float threshold = LTGame.Instance.CurrentMode == LTGameMode.ZeroGravity ? smashThreshold / 10.0f : smashThreshold;
        // dead makes sure the object smashes once, even if more collisions arrive before the
        // queued smash runs.
        if (collision.relativeVelocity.magnitude > threshold && !dead)
        {
            //only smash if we've not been created within the level.
            if (Time.timeSinceLevelLoad > GracePeriodFromLevelLoad && !_isCheckpoint)
            {
                dead = true;
                this.Smasher = collision;
                QueueSmash();
            }
        }

    }

    /// <summary>
    /// Callback for when the object had triggered with another.
    /// </summary>
    /// <param name="other"></param>
    protected void OnTriggerEnter(Collider other)
    {
        // No grace period or speed check here. Any BreadRoot contact smashes any Smashable, not
        // only checkpoints.
        if (other.tag == "BreadRoot" && dead == false)
        {
            Debug.Log("Checkpoint Smashed");
            dead = true;
            QueueSmash();
        }
    }

    /// <summary>
    /// Hands the smash to SmashingService rather than smashing inside the physics callback.
    /// </summary>
    public void QueueSmash()
    {
        GameServices.Try<SmashingService>(service =>
        {
            service.QueueSmash(this);
        });
    }
}
