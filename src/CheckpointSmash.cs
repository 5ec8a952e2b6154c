using UnityEngine;

/// <summary>
/// The burst on a checkpoint's plate as it is claimed.
/// </summary>
public class CheckpointSmash : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem _particles;

    public void Smash()
    {
        if (_particles != null)
        {
            _particles.Play();
        }
    }
}
