/*
 * Starts a looping 3D sound that follows this transform, once, at Start.
 */
using UnityEngine;

public class SoundPlayer : MonoBehaviour
{
    [SerializeField]
    private string _maSoundFile = string.Empty;

    protected void Start()
    {
        var handle = GameServices.Get<IAudioService>().Play3DSoundFollowingTransform(_maSoundFile, transform);
        // An inactive handle is ignored without a warning.
        if (handle.Active)
        {
            handle.Loop = true;
        }
    }
}
