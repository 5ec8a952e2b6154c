using UnityEngine;
using ZenriVik;

/// <summary>
/// The tutorial's end: the toast prompt while the bread is toasted enough, and the win screen.
/// </summary>
public class TutorialEndLevelController : EndLevelController
{
    public void ShowWinScreen()
    {
        RefreshNextLevelButton(LTGameMode.Story);
        _endScreenUI.Title.Title = EndScreenTitles.Toast;
        _toastPrompt.Conceal();
        LTGame.Instance.HUDView.StatsBar.Hide();
        _endScreenUI.SetLabelsToScores(false);
        _endScreenUiAnimator.PopOut();
        _endScreenUI.SelectButton(_endScreenUI.NextLevelButton.gameObject.activeSelf ? _endScreenUI.NextLevelButton : _endScreenUI.MainMenuButton);
    }
}
