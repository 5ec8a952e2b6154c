/*
 * Shows the story end screen. Both paths conceal the toast prompt and hide the stats bar. A loss
 * waits a real-time delay, shows a placeholder grade and focuses Replay. A win shows the earned
 * grade and animates mode, venue and current-venue unlocks.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using ZenriVik;

public class StoryEndLevelController : EndLevelController
{
    [SerializeField] private Text _gradeLabel;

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
        RefreshNextLevelButton(LTGameMode.Story);
        _endScreenUI.Title.Title = EndScreenTitles.NotToast;
        // Conceal is called directly, so the screen is set up even when the prompt was not
        // visible.
        _toastPrompt.Conceal();
        LTGame.Instance.HUDView.StatsBar.Hide();
        _endScreenUI.SetLabelsToScores(true);
        // A loss has no rating, so the grade label gets a fixed placeholder.
        _gradeLabel.text = "--";
        _endScreenUiAnimator.DropIn();
        _endScreenUI.SelectButton(_endScreenUI.ReplayButton);
    }

    public void ShowWinScreen(LTGameMode? modeUnlocked, LTVenue? venueUnlocked, LTGameMode[] currentVenueUnlocked, LTVenue venue, EGrades grade)
    {
        RefreshNextLevelButton(LTGameMode.Story);
        _endScreenUI.Title.Title = EndScreenTitles.Toast;
        _toastPrompt.Conceal();
        LTGame.Instance.HUDView.StatsBar.Hide();
        _endScreenUI.SetLabelsToScores(false);
        // Grades turns the earned grade into its display string.
        _gradeLabel.text = Grades.GetRatingStringRepresentation(grade);
        _endScreenUiAnimator.PopOut();
        // Story passes all three unlock kinds. The other modes pass only the venue.
        _endScreenUiAnimator.AnimateUnlocksIn(modeUnlocked, venueUnlocked, currentVenueUnlocked, venue, LTGameMode.Story);
        _endScreenUI.SelectButton(_endScreenUI.NextLevelButton.gameObject.activeSelf ? _endScreenUI.NextLevelButton : _endScreenUI.MainMenuButton);
    }
}
