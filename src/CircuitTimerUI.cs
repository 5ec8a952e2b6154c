using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Text timer whose show and hide go through one slide animator.
/// </summary>
public class CircuitTimerUI : MonoBehaviour
{
    public Text ValueText;
    public BasicHudElementAnimator BestTimeAnimator;

    public virtual float Time
    {
        set { ValueText.text = FormatTime(value); }
    }

    /// <summary>
    /// Formats as minutes, seconds, milliseconds; milliseconds are padded to three
    /// digits: 61.5 gives "01:01:500". Hours are dropped, so 3661 seconds shows as "01:01:000".
    /// </summary>
    public static string FormatTime(float time, string delimiter = ":")
    {
        System.TimeSpan ts = System.TimeSpan.FromSeconds(time);
        return ts.Minutes.ToString("D2") + delimiter + ts.Seconds.ToString("D2") + delimiter + ts.Milliseconds.ToString("D3");
    }
  
    public void Reveal(bool immediate = false)
    {
        BestTimeAnimator.Reveal(immediate);
    }

    public void Conceal(bool immediate = false)
    {
        BestTimeAnimator.Conceal(immediate);
    }
}
