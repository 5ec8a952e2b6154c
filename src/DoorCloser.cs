using Assets.Scripts.Core;
using Edit;
using ZenriVik;
using UnityEngine;
using UnityEngine.Assertions;

public class DoorCloser : MonoBehaviour
{
    /// <summary>
    /// The door rigidbody to push
    /// </summary>
    [SerializeField]
    private Rigidbody _doorRigidbody;

    [SerializeField]
    private bool _playSoundWhenClosed;
    [SerializeField]
    private string _closedSoundId;

    [SerializeField]
    private bool _playSoundWhenOpened;
    [SerializeField]
    private string _openedSoundId;

    /// <summary>
    /// The magnitude of the force applied each frame to the door's rigidbody.  The force
    /// is applied at the door closer's position, in the direction of its Z axis.
    /// </summary>
    [SerializeField]
    private float _forceMagnitude;

    protected void OnTriggerEnter(Collider col)
    {
        // PlaySound returns false when the sound is missing, which clears the flag so the warning
        // is logged only once.
        if( _playSoundWhenClosed && col.attachedRigidbody == _doorRigidbody )
        {
            _playSoundWhenClosed = PlaySound(_closedSoundId);
        }
    }

    protected void OnTriggerExit(Collider col)
    {
        if( _playSoundWhenOpened && col.attachedRigidbody == _doorRigidbody )
        {
            // Same one-time disable as the closed sound when the opened sound is missing.
            _playSoundWhenOpened = PlaySound(_openedSoundId);
        }
    }

    protected void OnTriggerStay(Collider col)
    {
        if( col.attachedRigidbody == _doorRigidbody )
        {
            // Pushes along the closer's forward axis every physics step while the door stays in
            // the trigger.
            _doorRigidbody.AddForceAtPosition(transform.forward * _forceMagnitude, transform.position);
        }
    }

    /// <summary>
    /// Returns whether the sound actually started; callers store it to stop retrying a missing
    /// sound.
    /// </summary>
    private bool PlaySound(string soundId)
    {
        var handle = GameServices.Get<IAudioService>().Play3DSoundAtPosition(soundId, transform.position);

        if( !handle.Active )
        {
            Debug.LogWarning("Missing sound " + soundId + " on DoorClosed component of object " + gameObject.name + " (disabling further play requests to avoid spam)");
        }
        return handle.Active;
    }
}
