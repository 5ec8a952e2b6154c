/*
 * Plays a 3D sound at this object's position when one of its joints breaks. It counts sounds still
 * playing through each handle's destroy callback.
 */
using Assets.Scripts.Core;
using UnityEngine;

public class JointBreakSound : MonoBehaviour
{
    [SerializeField]
    private string _breakClip;

    private uint _instances;

    private void OnJointBreak(float breakForce)
    {
        var handle = GameServices.Get<IAudioService>().Play3DSoundAtPosition(_breakClip, transform.position);
        if (handle.Active)
        {
            _instances++;

            handle.AddDestroyCallback(OnInstanceDestroyed);
        }
        else
        {
            // An inactive handle is taken as a missing clip. Unlike ImpactNoise, later breaks
            // still try to play.
            Debug.LogWarning("Missing impact sound " + _breakClip + " on object " + gameObject.name);
        }
    }

    private void OnInstanceDestroyed()
    {
        _instances--;
    }
}
