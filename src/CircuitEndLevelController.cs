/*
 * Shows the circuit end screen for a win or a loss and hides the countdown timer. A loss waits out
 * an optional real-time delay in a coroutine, then drops the screen in on Replay. A win pops the
 * screen out at once, animates any venue unlock and focuses Next Level or Main Menu.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ZenriVik;

public class CircuitEndLevelController : EndLevelController
{
    public CircuitModeEndScreenUI EndScreenUI
    {
        get
        {
            // Returns null when the assigned end screen is not a CircuitModeEndScreenUI.
            return _endScreenUI as CircuitModeEndScreenUI;
        }
    }
    
    public void ShowLoseScreen(float delaySecs = 0)
    {
        StartCoroutine(ShowLoseScreenRoutine(delaySecs));
    }

    private IEnumerator ShowLoseScreenRoutine(float delaySecs = 0)
    {
        float startTime = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - startTime < delaySecs)
        {
            yield return null;
        }
        // The Next Level check takes the mode from the loaded scene, not a fixed constant.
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
        _endScreenUiAnimator.AnimateUnlocksIn(null, venueUnlocked, null, venue, LTGameMode.Circuit);
        // Next Level is visible only if RefreshNextLevelButton found an unlocked next venue.
        // Otherwise focus goes to Main Menu.
        _endScreenUI.SelectButton(_endScreenUI.NextLevelButton.gameObject.activeSelf ? _endScreenUI.NextLevelButton : _endScreenUI.MainMenuButton);
    }
}
