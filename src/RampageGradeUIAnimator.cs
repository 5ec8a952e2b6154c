using UnityEngine;

/// <summary>
/// Plays the tweens of one grade's upgrade.
/// </summary>
public class RampageGradeUIAnimator : MonoBehaviour
{
    [SerializeField]
    private UITweenCollection _upgradeTweens;

    public void PlayUpgradeAnimation()
    {
        _upgradeTweens.Play(0.0f);
    }
}
