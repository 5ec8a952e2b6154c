/*
 * Shows the cheese-hunt end screen for a win or a loss. Both paths first call
 * RefreshNextLevelButton, then hide the HUD stats bar and the cracker counter. A loss waits out an
 * optional real-time delay in a coroutine, then drops the screen in and focuses Replay. A win pops
 * the screen out at once and animates any venue unlock.
 */
using UnityEngine;
using System.Collections;
using ZenriVik;

public class CheeseEndLevelController : EndLevelController
{
    [SerializeField] private CrackerCounterUI _crackerCounter; 
    public void ShowLoseScreen(float delaySecs = 0)
    {
        StartCoroutine(ShowLoseScreenRoutine(delaySecs));
    }
    
    private IEnumerator ShowLoseScreenRoutine(float delaySecs = 0)
    {
        float startTime = Time.realtimeSinceStartup;
        // The wait uses realtimeSinceStartup, so it still passes when Time.timeScale is zero. A
        // delay of 0 or less skips the loop, and the screen appears in the same call.
        while (Time.realtimeSinceStartup - startTime < delaySecs)
        {
            yield return null;
        }
        RefreshNextLevelButton(LTGameMode.CheeseHunt);
        _endScreenUI.Title.Title = EndScreenTitles.NotToast;
        LTGame.Instance.HUDView.StatsBar.Hide();
        _crackerCounter.Hide();
        _endScreenUI.SetLabelsToScores(true);
        _endScreenUiAnimator.DropIn();
        _endScreenUI.SelectButton(_endScreenUI.ReplayButton);

    }

    public void ShowWinScreen(LTVenue? venueUnlocked, LTVenue venue)
    {
        RefreshNextLevelButton(LTGameMode.CheeseHunt);
        _endScreenUI.Title.Title = EndScreenTitles.Toast;
        LTGame.Instance.HUDView.StatsBar.Hide();
        _crackerCounter.Hide();
        _endScreenUI.SetLabelsToScores(false);
        _endScreenUiAnimator.PopOut();
        _endScreenUiAnimator.AnimateUnlocksIn(null, venueUnlocked, null, venue, LTGameMode.CheeseHunt);
        // This must run after RefreshNextLevelButton, which turned Next Level on or off. When no
        // unlocked next venue exists, focus falls back to Main Menu.
        _endScreenUI.SelectButton(_endScreenUI.NextLevelButton.gameObject.activeSelf ? _endScreenUI.NextLevelButton : _endScreenUI.MainMenuButton);

    }

    public void HideCrackerCounter()
    {
        _crackerCounter.Hide();
    }

    public void ShowCrackerCounter()
    {
        _crackerCounter.Show();
    }
}
