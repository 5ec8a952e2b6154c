using UnityEngine;

/// <summary>
/// The swirl on the bread as it is put back at its last checkpoint.
/// </summary>
public class TeleportVortex : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem _particles;

    public void Appear()
    {
        if (_particles != null)
        {
            _particles.Play();
        }
    }
}
