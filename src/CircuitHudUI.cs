/*
 * Holds references to the circuit-mode HUD pieces and forwards show and hide requests to their
 * animators, passing the immediate flag through unchanged. On Start it conceals the timers, grip
 * meter and reset UI with no animation, so they begin hidden until something reveals them.
 */
using UnityEngine;
using UnityEngine.UI;

public class CircuitHudUI : MonoBehaviour
{
    [SerializeField] private Text _timeText;
    
    public CountdownOverlayUI CountdownUI;
    public CircuitTimerUI BestTimeUI;
    public CircuitTimerUI SplitTimeUI;
    public CircuitSplitDifferenceTimer SplitDifferenceUI;
    public CircuitTimerUI TimeUI;
    public GameObject GripMeterRoot;
    public BasicHudElementAnimator GripMeterAnimator;
    public BasicHudElementAnimator ResetUIAnimator;

    [ExposedMethod("Show")]
    public string TestShow = "Show";

    [ExposedMethod("Hide")]
    public string TestHide = "Hide";

    /// <summary>
    /// Each timer conceals through its own BestTimeAnimator field; SplitDifferenceUI inherits that
    /// behaviour from CircuitTimerUI.
    /// </summary>
    public void HideTimers(bool immediate = false)
    {
        BestTimeUI.Conceal(immediate);
        TimeUI.Conceal(immediate);
        SplitTimeUI.Conceal(immediate);
        SplitDifferenceUI.Conceal(immediate);
    }

    public void ShowGripMeter(bool immediate = false)
    {        
        GripMeterAnimator.Reveal(immediate);
    }
    
    public void HideGripMeter(bool immediate = false)
    {
        GripMeterAnimator.Conceal(immediate);
    }

    public void HideResetUI(bool immediate = false)
    {
        ResetUIAnimator.Conceal(immediate);
    }

    void Start()
    {
        HideTimers(true);
        HideGripMeter(true);
        HideResetUI(true);
    }
}
