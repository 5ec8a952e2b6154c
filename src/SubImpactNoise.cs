/*
 * Impact noise that picks its clip per sub-part. A collision plays only when the other collider is
 * currently inside one of the listed ImpactSensor triggers, using that sensor's clip or a default.
 * Like ImpactNoise, it attaches an ImpactNoiseCollisionDispatcher three seconds after level load,
 * scales volume by relative speed and caps concurrent sounds with a counter that each handle's
 * destroy callback lowers. Its speed thresholds are fixed and do not depend on game mode.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Core;
using UnityEngine;

public class SubImpactNoise : MonoBehaviour
{
    public List<ImpactSensor> Sensors;

    [SerializeField]
    private string _impactAudioClip;

    [SerializeField]
    private int _maximumSoundInstances = 3;

    private uint _instances;

    private void Awake()
    {
        if (Sensors != null)
        {
            foreach (ImpactSensor impactSensor in Sensors)
            {
                impactSensor.Impact += OnSubObjectImpact;
            }
        }
    }

    private void OnSubObjectImpact(ImpactSensor impactSensor)
    {
    }

    protected void Start()
    {
        // A cap below one is raised to one.
        if (_maximumSoundInstances < 1)
        {
            _maximumSoundInstances = 1;
            Debug.LogWarning("Maximum impact noise instancies on game object " + gameObject.name + " is less than one, setting to one...");
        }

        StartCoroutine(CreateImpactNoiseCollisionDispatcher());
    }

    private IEnumerator CreateImpactNoiseCollisionDispatcher()
    {
        // Collisions in the first three seconds after level load play nothing, because no
        // dispatcher exists yet.
        while (Time.timeSinceLevelLoad < 3)
        {
            yield return null;
        }

        ImpactNoiseCollisionDispatcher.Create(gameObject, CheckNoise, CheckNoise);
    }

    public void CheckNoise(Collision collision)
    {
        float objectVelocity = collision.relativeVelocity.magnitude;

        const float kMin = 0.5f;
        const float kMax = 7;

        if (objectVelocity > kMin && _instances < _maximumSoundInstances)
        {
            // collision.collider is the other body's collider. The first sensor whose trigger
            // currently holds it is chosen; if no sensor holds it, no sound plays.
            ImpactSensor sensor = Sensors.Find(x => x.Contains(collision.collider));
            if (sensor != null)
            {
                // The sensor's own clip name wins, and a null or empty name falls back to the
                // default clip.
                string clipToPlay = string.IsNullOrEmpty(sensor.AudioClipName) ? _impactAudioClip : sensor.AudioClipName;

                var handle = GameServices.Get<IAudioService>().Play3DSoundAtPosition(clipToPlay, transform.position);

                if (handle.Active)
                {
                    _instances++;

                    handle.AddDestroyCallback(OnInstanceDestroyed);
                    // With kMin 0.5 and kMax 7, a speed of 1.8 gives (1.8 - 0.5) / 6.5 = 0.2, and
                    // a speed of 7 or more gives full volume.
                    var volumeScale = Mathf.Clamp01((objectVelocity - kMin) / (kMax - kMin));
                    handle.Volume *= volumeScale;
                }
                else
                {
                    Debug.LogWarning("Missing impact sound " + clipToPlay + " on object " + gameObject.name + " (setting max instances to 0 to avoid spam)");
                    // A cap of zero blocks every later play from this component.
                    _maximumSoundInstances = 0;
                }
            }
        }
    }

    private void OnInstanceDestroyed()
    {
        _instances--;
    }
}
