/*
 * Plays splash sounds for rigidbodies passing through this water trigger. Each body is tracked by
 * its rigidbody from its first trigger stay, which records position, time and collider. A later
 * qualifying stay measures how far the body moved since the previous stay to decide on a splash-in
 * sound. On exit, the distance moved since the last stay chooses between a splash-out and a
 * dripping clip, and tracking is cleared. Toast-layer colliders play at most one enter sound and
 * one exit sound at a time, using two flags that the handles' destroy callbacks reset.
 */
using System.Collections.Generic;
using Assets.Scripts.Core;
using UnityEngine;

public class WaterBodyAudio : MonoBehaviour
{
    bool _breadEnterPlaying = false;
    bool _breadExitPlaying = false;

    public float MaxThresholdForNoSplashOutSound = .1f;
    public float MinThresholdForSplashInSound = 0.01f;
    /// <summary>
    /// Position at the last stay for each rigidbody. Having a key here means the body is tracked as
    /// immersed.
    /// </summary>
    readonly Dictionary<Rigidbody, Vector3> _immersedCollidersLastKnownPosition = new Dictionary<Rigidbody, Vector3>();
    /// <summary>
    /// Bodies whose entry splash check has not happened yet.
    /// </summary>
    readonly HashSet<Rigidbody> _justEntered = new HashSet<Rigidbody>();
    /// <summary>
    /// The fixed time and collider of a body's first stay tell a second collider of the same body
    /// in that step apart from a later step.
    /// </summary>
    readonly Dictionary<Rigidbody, float> _enteredAtTime = new Dictionary<Rigidbody, float>();
    readonly Dictionary<Rigidbody, Collider> _enteredBy = new Dictionary<Rigidbody, Collider>();

    protected void OnTriggerStay(Collider c)
    {
        var rb = c.attachedRigidbody;
        // The first stay of a body, from any of its colliders, starts tracking and plays no sound
        // yet.
        if (!_immersedCollidersLastKnownPosition.ContainsKey(rb))
        {
            _immersedCollidersLastKnownPosition.Add(rb, rb.transform.position);
            _justEntered.Add(rb);
            _enteredAtTime[rb] = Time.fixedTime;
            _enteredBy[rb] = c;
        }
        // Another collider of the body in the entry step has no movement to measure yet; the
        // entering collider's own next stay is always a later step.
        else if (_justEntered.Contains(rb) && (_enteredAtTime[rb] != Time.fixedTime || _enteredBy[rb] == c))
        {
            // Distance moved since the previous stay. A move of 0.02 passes the 0.01 default and
            // splashes, while a body nearly at rest stays silent.
            var mag = (rb.transform.position - _immersedCollidersLastKnownPosition[rb]).magnitude;


            if (mag > MinThresholdForSplashInSound)
            {
                // The layer is looked up by name on every check.
                if (c.gameObject.layer == LayerMask.NameToLayer("Toast"))
                {
                    if (!_breadEnterPlaying)
                    {
                        var handle = PlayEnterSound(rb.transform.position);
                        _breadEnterPlaying = true;

                        handle.AddDestroyCallback(delegate
                        {
                            _breadEnterPlaying = false;
                        });
                    }
                }
                else
                {
                    PlayEnterSound(rb.transform.position);
                }
            }
            // The entry check runs once per entry, whether or not a sound played.
            _justEntered.Remove(rb);
        }
        // Updated on every stay, so exit measures only the movement since the last stay.
        _immersedCollidersLastKnownPosition[rb] = rb.transform.position;
    }

    private IAudioHandle PlayEnterSound(Vector3 pos)
    {
        return GameServices.Get<IAudioService>().Play3DSoundAtPosition("WaterSplashIn", pos);
    }

    protected void OnTriggerExit(Collider c)
    {
        var rb = c.attachedRigidbody;
        if (_immersedCollidersLastKnownPosition.ContainsKey(rb))
        {
            var mag = (rb.transform.position - _immersedCollidersLastKnownPosition[rb]).magnitude;

            if (c.gameObject.layer == LayerMask.NameToLayer("Toast"))
            {
                if (!_breadExitPlaying)
                {
                    var handle = PlayExitSound(mag, rb.transform.position);
                    _breadExitPlaying = true;

                    handle.AddDestroyCallback(delegate
                    {
                        _breadExitPlaying = false;
                    });
                }
            }
            else
            {
                PlayExitSound(mag, rb.transform.position);
            }

            // Clearing tracking makes the next stay start a fresh entry.
            _immersedCollidersLastKnownPosition.Remove(rb);
            _enteredAtTime.Remove(rb);
            _enteredBy.Remove(rb);
        }
        else
        {
            // An exit from an untracked body only logs a warning and plays nothing.
            Debug.LogWarning("Warning: Rigidbody on \"" + rb.gameObject.LongName() + "\" fired TriggerExit without TriggerEnter");
        }

        // Removed here for bodies that exit before their entry check ran.
        if (_justEntered.Contains(rb))
        {
            _justEntered.Remove(rb);
        }
    }

    private IAudioHandle PlayExitSound(float mag, Vector3 pos)
    {
        // Moving more than the threshold (default 0.1) since the last stay plays the splash-out
        // clip; otherwise dripping plays.
        return GameServices.Get<IAudioService>().Play3DSoundAtPosition(mag > MaxThresholdForNoSplashOutSound ? "WaterSplashOut" : "WaterDripping", pos);
    }
}
