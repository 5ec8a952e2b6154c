/*
 * Plays a 3D impact sound at this object when a collision's relative speed passes a threshold,
 * with volume scaled by speed and a cap on how many sounds play at once. Start clamps the cap,
 * then a coroutine waits until three seconds after level load before attaching an
 * ImpactNoiseCollisionDispatcher that routes collision enter and stay to CheckNoise. Each started
 * sound raises a counter that its handle's destroy callback lowers again.
 */
using System.Collections.Generic;
using Assets.Scripts.Core;
using UnityEngine;
using System.Collections;

public class ImpactNoise : MonoBehaviour
{
    [SerializeField]
    private string _impactAudioClip;

    [SerializeField]
    private int _maximumSoundInstances = 3;
    [SerializeField]
    private float _minThreshold = 0.5f;
    [SerializeField]
    private float _maxThreshold = 7;

    private uint _instances;

    protected void Start()
    {
        if (_maximumSoundInstances < 1)
        {
            _maximumSoundInstances = 1;
            Debug.LogWarning("Maximum impact noise instancies on game object " + gameObject.name + " is less than one, setting to one...");
        }

        StartCoroutine(CreateImpactNoiseCollisionDispatcher());
    }

    private IEnumerator CreateImpactNoiseCollisionDispatcher()
    {
        // Until three seconds after level load no dispatcher exists, so collisions in that time
        // play nothing.
        while (Time.timeSinceLevelLoad < 3)
        {
            yield return null;
        }

        ImpactNoiseCollisionDispatcher.Create(gameObject, CheckNoise, CheckNoise);
    }

    public void CheckNoise(Collision collision)
    {
        float objectVelocity = collision.relativeVelocity.magnitude;
        float min = _minThreshold, max = _maxThreshold;
        // Nothing plays unless an LTGame instance exists. In zero-gravity mode both thresholds are
        // divided by three, so the defaults 0.5 and 7 become about 0.167 and 2.333.
        if (ZenriVik.LTGame.Instance)
        {
            if (ZenriVik.LTGame.Instance.CurrentMode == LTGameMode.ZeroGravity)
            {
                min = _minThreshold / 3;
                max = _maxThreshold / 3;
            }
            if (objectVelocity > min && _instances < _maximumSoundInstances)
            {
                var handle = GameServices.Get<IAudioService>().Play3DSoundAtPosition(_impactAudioClip, transform.position);

                if (handle.Active)
                {
                    _instances++;

                    handle.AddDestroyCallback(OnInstanceDestroyed);
                    // Maps speed linearly from min..max onto 0..1. With the defaults, a speed of
                    // 3.75 gives (3.75 - 0.5) / 6.5 = 0.5.
                    var volumeScale = Mathf.Clamp01((objectVelocity - min) / (max - min));
                    handle.Volume *= volumeScale;
                }
                else
                {
                    // An inactive handle is taken as a missing clip. Setting the cap to zero
                    // blocks every later play from this component.
                    Debug.LogWarning("Missing impact sound " + _impactAudioClip + " on object " + gameObject.name + " (setting max instances to 0 to avoid spam)");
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
