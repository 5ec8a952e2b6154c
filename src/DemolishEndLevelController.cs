/*
 * Shows the demolish end screen after a loss or a win. A loss waits out a real-time delay, then
 * drops the screen in on Replay. A win pops the screen out with venue unlock animations. Both hide
 * the countdown timer.
 */
using UnityEngine;
using System.Collections;
using ZenriVik;

public class DemolishEndLevelController : EndLevelController
{
    /// <summary>
    /// The methods below do not use this field; they work through the inherited _endScreenUI.
    /// </summary>
    public DemolishModeEndScreenUI EndScreenUI;

    public void ShowLoseScreen(float delaySecs = 0)
    {
        StartCoroutine(ShowLoseScreenRoutine(delaySecs));
    }

    private IEnumerator ShowLoseScreenRoutine(float delaySecs = 0)
    {
        // The wait is measured in unscaled real time, so a paused timescale does not stall it.
        float startTime = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - startTime < delaySecs)
        {
            yield return null;
        }
        RefreshNextLevelButton(LTGame.Instance.SceneManager.LoadedLTGameMode.Value);
        LTGame.Instance.HUDView.CountdownTimer.Hide();
        _endScreenUI.SetLabelsToScores(true);
        _endScreenUiAnimator.DropIn();
        _endScreenUI.SelectButton(_endScreenUI.ReplayButton);
    }

    public void ShowWinScreen(LTVenue? venueUnlocked, LTVenue venue)
    {

        RefreshNextLevelButton(LTGame.Instance.SceneManager.LoadedLTGameMode.Value);
        LTGame.Instance.HUDView.CountdownTimer.Hide();
        _endScreenUI.SetLabelsToScores(false);
        _endScreenUiAnimator.PopOut();
        _endScreenUiAnimator.AnimateUnlocksIn(null, venueUnlocked, null, venue, LTGameMode.Demolish);
         _endScreenUI.SelectButton(_endScreenUI.NextLevelButton.gameObject.activeSelf ? _endScreenUI.NextLevelButton : _endScreenUI.MainMenuButton);
    }
}
