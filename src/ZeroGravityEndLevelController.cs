/*
 * Shows the zero-gravity mode's end screen for a loss or a win. Both refresh the next-level
 * button, set the title and score labels, and hide the toast prompt and the stats bar; the loss
 * then drops the screen in, and the win pops it out and animates the unlocks.
 */
using UnityEngine;
using ZenriVik;

/// <summary>
/// The zero-gravity end: the toast prompt while the bread is toasted enough, and the win and lose
/// screens.
/// </summary>
public class ZeroGravityEndLevelController : EndLevelController
{
    public void ShowLoseScreen(float toastCoverage)
    {
        RefreshNextLevelButton(LTGameMode.ZeroGravity);
        _endScreenUI.Title.Title = EndScreenTitles.NotToast;
        _toastPrompt.Conceal();
        LTGame.Instance.HUDView.StatsBar.Hide();
        _endScreenUI.SetLabelsToScores(true);
        _endScreenUiAnimator.DropIn();
        _endScreenUI.SelectButton(_endScreenUI.ReplayButton);
    }

    public void ShowWinScreen(LTVenue? venueUnlocked, LTVenue venue)
    {
        RefreshNextLevelButton(LTGameMode.ZeroGravity);
        _endScreenUI.Title.Title = EndScreenTitles.Toast;
        _toastPrompt.Conceal();
        LTGame.Instance.HUDView.StatsBar.Hide();
        _endScreenUI.SetLabelsToScores(false);
        _endScreenUiAnimator.PopOut();
        _endScreenUiAnimator.AnimateUnlocksIn(null, venueUnlocked, null, venue, LTGameMode.ZeroGravity);
        // Focus falls back to the main-menu button when the next-level button's object is
        // inactive.
        _endScreenUI.SelectButton(_endScreenUI.NextLevelButton.gameObject.activeSelf ? _endScreenUI.NextLevelButton : _endScreenUI.MainMenuButton);
    }
}
