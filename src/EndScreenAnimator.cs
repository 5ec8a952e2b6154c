using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Brings the end screen on and off: dropped in after a loss, popped out after a win, peeking up
/// under the toast prompt, hidden; and lists what the level unlocked.
/// </summary>
public class EndScreenAnimator : MonoBehaviour
{
    [SerializeField]
    private GameObject _screen;
    [SerializeField]
    private Text _unlocksLabel;

    public bool IsPeeking { get; private set; }

    public void DropIn()
    {
        Show(false);
    }

    public void PopOut()
    {
        Show(false);
    }

    public void PeekUp()
    {
        Show(true);
    }

    public void Hide()
    {
        _screen.SetActive(false);
        IsPeeking = false;
        _unlocksLabel.text = string.Empty;
    }

    private void Show(bool peek)
    {
        _screen.SetActive(true);
        IsPeeking = peek;
    }

    /// <summary>
    /// Names the mode and the venue the level unlocked, and the modes now open in its venue.
    /// </summary>
    public void AnimateUnlocksIn(LTGameMode? modeUnlocked, LTVenue? venueUnlocked, LTGameMode[] currentVenueUnlocked, LTVenue venue, LTGameMode mode)
    {
        var unlocks = new List<string>();
        if (modeUnlocked.HasValue)
        {
            unlocks.Add(modeUnlocked.Value.ToString());
        }

        if (venueUnlocked.HasValue)
        {
            unlocks.Add(venueUnlocked.Value + " (" + mode + ")");
        }

        foreach (var other in currentVenueUnlocked ?? new LTGameMode[0])
        {
            unlocks.Add(venue + " (" + other + ")");
        }

        _unlocksLabel.text = unlocks.Count > 0 ? "Unlocked: " + string.Join(", ", unlocks.ToArray()) : string.Empty;
    }
}
