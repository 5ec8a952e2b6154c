using ZenriVik;
using UnityEngine;

/// <summary>
/// Shared base for the per-mode end screens, with the toast prompt that story, zero gravity and the
/// tutorial show while the bread is toasted enough. All three serialized references must be
/// assigned in the inspector.
/// </summary>
public class EndLevelController : MonoBehaviour
{
    [SerializeField] protected EndScreen _endScreenUI;
    [SerializeField] protected EndScreenAnimator _endScreenUiAnimator;
    [SerializeField] protected ToastPromptUI _toastPrompt;

    /// <summary>
    /// The next-level button shows only when a venue follows the current one and that venue is
    /// unlocked for this mode. On the last venue it stays hidden.
    /// </summary>
    protected void RefreshNextLevelButton(LTGameMode mode)
    {
        bool nextLevelAvailable = false;
        LTVenue? nextVenue = LTProgress.GetNextVenue(LTGame.Instance.Session.Level.LTVenue);
        if (nextVenue.HasValue)
        {
            bool venueOpen = LTProgress.IsLevelUnlocked(nextVenue.Value, mode);
            nextLevelAvailable = venueOpen;
        }
        _endScreenUI.NextLevelButton.gameObject.SetActive(nextLevelAvailable);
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
