using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A level's day on the calendar page: the venue's picture and name, clickable, highlighted while
/// the cursor is on it.
/// </summary>
public class InteractableCalendarDayUI : MonoBehaviour
{
    [SerializeField]
    private RawImage _screenshot;
    [SerializeField]
    private Text _venueName;
    [SerializeField]
    private GameObject _highlight;

    public void Initialize(LTGameMode mode, CalendarWeekdays day, LTVenue venue, Texture screenshot)
    {
        CalendarDayInteraction.Create(gameObject, day);
        if (_screenshot != null)
        {
            _screenshot.texture = screenshot;
        }

        if (_venueName != null)
        {
            _venueName.text = venue.ToString();
        }

        OnDeselected();
    }

    public void OnSelected()
    {
        if (_highlight != null)
        {
            _highlight.SetActive(true);
        }
    }

    public void OnDeselected()
    {
        if (_highlight != null)
        {
            _highlight.SetActive(false);
        }
    }

    /// <summary>
    /// The page that holds this day is being replaced.
    /// </summary>
    public void OnCalendarPageReplace()
    {
        OnDeselected();
    }
}
