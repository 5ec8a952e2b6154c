using UnityEngine;

/// <summary>
/// The sparkle on a mode's calendar tab that marks it newly unlocked, until the tab is visited.
/// </summary>
public class ModeUnlockIndicator : MonoBehaviour
{
    [SerializeField]
    private GameObject _particle;

    public void HideParticle()
    {
        if (_particle != null)
        {
            _particle.SetActive(false);
        }
    }
}
