using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's name on the intro overlay; it slides in on Show and out on Hide.
/// </summary>
public class LevelNameIndicatorUI : MonoBehaviour
{
    public Text Text;

    [SerializeField]
    private SlideUITweener _tweener;

    public void Show()
    {
        _tweener.SlideIn();
    }

    public void Hide()
    {
        _tweener.SlideOut();
    }
}
