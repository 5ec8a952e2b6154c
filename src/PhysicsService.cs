using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZenriVik;
using UnityEngine;

/// <summary>
/// Manages waking the physics system to improve performance on startup
/// </summary>
public class PhysicsService: MonoBehaviour
{

    [SerializeField]
    private const int _maxCountPerFrame = 4;
    [SerializeField]
    private bool _debug;

    public const int MaxWakingBodies = 50;


    private Rigidbody[] m_allRb;
    private Queue<Rigidbody> m_allRigidbodies = new Queue<Rigidbody>();
    private Queue<Rigidbody> m_earlyRisers = new Queue<Rigidbody>();
    private int m_wakingBodies;

    private void Awake()
    {
        // Only bodies present at Awake are managed; ones spawned later are never put to sleep or
        // queued.
        m_allRb = FindObjectsOfType<Rigidbody>();
        m_allRigidbodies = new Queue<Rigidbody>();

        foreach( var rigidbody in m_allRb )
        {
            rigidbody.Sleep();

            if (rigidbody.GetComponent<WakeEarly>() != null)
            {
                m_earlyRisers.Enqueue(rigidbody);
            }
            else
            {
                m_allRigidbodies.Enqueue(rigidbody);
            }
        }

        StartCoroutine(WakeRigidBodiesRoutine());
    }

    /// <summary>
    /// Ensure all the bodies are sleeping after start, or we risk
    /// some happening to wake early (causing play glitches when breaking items especially).
    /// </summary>
    private void Start()
    {
        // Sleeps again after every Start has run, in case any Start woke a body.
        foreach( var rigidbody in m_allRb )
        {
            rigidbody.Sleep();
        }
    }
    
    /// <summary>
    /// Wake up the rigidbodies, but only allow a certain number of bodies to wake at a time to
    /// prevent massive performance hits at startup.
    /// </summary>
    private IEnumerator WakeRigidBodiesRoutine()
    {
        int frame = 0;

        // Holds every body asleep for the first five frames before any waking starts.
        while (frame < 5)
        {
            // We need to keep them sleeping for a while otherwise they
            // wake up too early and cause weird deadlocks whenating chains
            foreach(var rb in m_allRb)
            {
                rb.Sleep();
            }

            yield return null;
            frame++;
        }

        BreadControl bread = null;

        float startTime = Time.realtimeSinceStartup;

        int perFrameCount = 0;
        while( m_earlyRisers.Count > 0 )
        {
            var earlyRiser = m_earlyRisers.Dequeue();

            if (earlyRiser == null)
            {
                continue;
            }

            // Waits while more than 50 bodies are awake; destroyed bodies count as awake here too.
            while (m_allRb.Count(rb1 => rb1 == null || !rb1.IsSleeping()) > MaxWakingBodies)
            {
                yield return null;
            }

            if (!earlyRiser.IsSleeping())
            {
                continue;
            }

            StartCoroutine(WakeUpRoutine(earlyRiser));

            perFrameCount++;
        }

        // Ordinary bodies wait for the player bread so they can be woken nearest first.
        while( bread == null )
        {
            if( LTGame.Instance != null && LTGame.Instance.Bread != null )
            {
                bread = LTGame.Instance.Bread;

                var bread1 = bread;
                // Drops destroyed bodies and sorts by squared distance to the bread root body,
                // closest first.
                m_allRigidbodies = new Queue<Rigidbody>(m_allRigidbodies.Where(rb => rb != null).OrderBy(rb => (rb.transform.position-bread1.Model.RootRigidbody.transform.position).sqrMagnitude));
            }
            yield return null;
        }

        int count = 0;

        perFrameCount = 0;
        while( m_allRigidbodies.Count > 0 )
        {
            var rb = m_allRigidbodies.Dequeue();

            // Skips the Toast layer and any body that is already awake.
            if( rb == null || rb.gameObject.layer == LayerMask.NameToLayer("Toast") || !rb.IsSleeping() )
                continue;

            while( m_allRb.Count(rb1 => rb1 == null || !rb1.IsSleeping()) > MaxWakingBodies )
            {
                var wakingBodies = m_allRb.Count(rb1 => rb1 != null && !rb1.IsSleeping());
                yield return null;
            }
            StartCoroutine(WakeUpRoutine(rb));

            perFrameCount ++;
            count ++;
        }
    }

    private IEnumerator WakeUpRoutine(Rigidbody rb)
    {
        var wakeTimer = 0f;
        m_wakingBodies++;
        if( rb != null )
        {
            rb.WakeUp();
            // Wait for the body to sleep, or the timer to expire
            while( rb != null && !rb.IsSleeping() && wakeTimer < 3f )
            {
                wakeTimer += Time.deltaTime;
                yield return null;
            }
            if( rb != null )
            {
                rb.Sleep();

            }
        }
        m_wakingBodies--;
    }
}
