using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A mode's countdown on the HUD: the whole seconds left, a text for the last five seconds that the
/// mode pulses with ScaleCurve, and a slide in and out.
/// </summary>
public class CountdownTimerUI : MonoBehaviour
{
    public Text TimeText;
    public Text FiveSecondsLeftCountdownText;
    public AnimationCurve ScaleCurve = AnimationCurve.Linear(0f, 1f, 1f, 1f);
    public BasicHudElementAnimator Animator;

    public float Time
    {
        set { TimeText.text = Mathf.Floor(value).ToString("0"); }
    }

    public void Show(bool immediate)
    {
        Animator.Reveal(immediate);
    }

    public void Hide(bool immediate)
    {
        Animator.Conceal(immediate);
    }

    public void Hide()
    {
        Hide(false);
    }
}
