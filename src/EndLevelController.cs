using ZenriVik;
using UnityEngine;

/// <summary>
/// Shared base for the per-mode end screens. Both serialized references must be assigned in the
/// inspector.
/// </summary>
public class EndLevelController : MonoBehaviour
{
    [SerializeField] protected EndScreen _endScreenUI;
    [SerializeField] protected EndScreenAnimator _endScreenUiAnimator;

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
}
