/*
 * Shows or hides the time, edibility and grip meter together by passing one immediate flag to each
 * of the three animators in turn. With immediate true, each slide runs at zero duration.
 */
using UnityEngine;

/// <summary>
/// This is the hud class that displays the time ui, the edibility and the grip meter
/// </summary>
public class HUDStatsBar : MonoBehaviour
{
    #region Fields

    public GameObject EdibilityRoot;
    public GameObject TimeRoot;
    public GameObject GripMeterRoot;

    public BasicHudElementAnimator TimeAnimator;
    public BasicHudElementAnimator EdibilityAnimator;
    public BasicHudElementAnimator GripMeterAnimator;

    [ExposedMethod("Show")]
    public string TestShow = "Show";

    [ExposedMethod("Hide")]
    public string TestHide = "Hide";

    #endregion
    
    #region Public Methods

    public void Show(bool immediate = false)
    {
        TimeAnimator.Reveal(immediate);
        EdibilityAnimator.Reveal(immediate);
        GripMeterAnimator.Reveal(immediate);
    }

    public void Hide(bool immediate = false)
    {
        TimeAnimator.Conceal(immediate);
        EdibilityAnimator.Conceal(immediate);
        GripMeterAnimator.Conceal(immediate);
    }

    #endregion
}
