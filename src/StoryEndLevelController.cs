using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using ZenriVik;

/// <summary>
/// End-of-level screens for Story, which can also swap the end screen for a toast prompt.
/// </summary>
public class StoryEndLevelController : EndLevelController
{
    [SerializeField] private ToastPromptUI _toastPrompt;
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
        // Runs after the real-time delay, so the button reflects progress at display time.
        RefreshNextLevelButton(LTGameMode.Story);
        _endScreenUI.Title.Title = EndScreenTitles.NotToast;
        _toastPrompt.Conceal();
        LTGame.Instance.HUDView.StatsBar.Hide();
        _endScreenUI.SetLabelsToScores(true);
        _gradeLabel.text = "--";
        _endScreenUiAnimator.DropIn();
        _endScreenUI.SelectButton(_endScreenUI.ReplayButton);
    }

    /// <summary>
    /// Story passes every unlock kind to the animator. The other modes pass only the venue.
    /// </summary>
    public void ShowWinScreen(LTGameMode? modeUnlocked, LTVenue? venueUnlocked, LTGameMode[] currentVenueUnlocked, LTVenue venue, EGrades grade)
    {
        RefreshNextLevelButton(LTGameMode.Story);
        _endScreenUI.Title.Title = EndScreenTitles.Toast;
        _toastPrompt.Conceal();
        LTGame.Instance.HUDView.StatsBar.Hide();
        _endScreenUI.SetLabelsToScores(false);
        _gradeLabel.text = Grades.GetRatingStringRepresentation(grade);
        _endScreenUiAnimator.PopOut();
        // Unlocks animate after PopOut has started the end screen.
        _endScreenUiAnimator.AnimateUnlocksIn(modeUnlocked, venueUnlocked, currentVenueUnlocked, venue, LTGameMode.Story);
        _endScreenUI.SelectButton(_endScreenUI.NextLevelButton.gameObject.activeSelf ? _endScreenUI.NextLevelButton : _endScreenUI.MainMenuButton);
    }

    /// <summary>
    /// Does nothing if the prompt is already hidden. Otherwise it hides both the prompt and the end
    /// screen.
    /// </summary>
    public void ConcealToastPrompt()
    {
        if (!_toastPrompt.IsVisible)
        {
            return;
        }
        _toastPrompt.Conceal();

        _endScreenUiAnimator.Hide();
    }

    /// <summary>
    /// Does nothing if the prompt is already shown, so the PeekUp animation is not restarted.
    /// </summary>
    public void RevealToastPrompt()
    {
        if (_toastPrompt.IsVisible)
        {
            return;
        }
        // Conceal regardless, to make sure it's out of the way.
        _endScreenUiAnimator.Hide();
        // The title is cleared so only the prompt carries the message while the screen peeks up.
        _endScreenUI.Title.Title = EndScreenTitles.None;
        _toastPrompt.Reveal();
        _endScreenUiAnimator.PeekUp();

    }
}
