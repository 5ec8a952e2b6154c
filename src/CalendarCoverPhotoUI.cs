using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A mode's photo on the calendar's cover, its title on a band of the mode's colour.
/// </summary>
public class CalendarCoverPhotoUI : MonoBehaviour
{
    [SerializeField]
    private Image _titleImageBackground;

    public void SetTitleImageBackgroundColor(Color color)
    {
        _titleImageBackground.color = color;
    }
}
