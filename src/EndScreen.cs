using UnityEngine;
using UnityEngine.UI;
using ZenriVik;

/// <summary>
/// The screen that ends a level: its verdict, the level's time and the replay, next-level and menu
/// buttons.
/// </summary>
public class EndScreen : MonoBehaviour
{
    public EndScreenTitleUI Title;
    public Button ReplayButton;
    public Button NextLevelButton;
    public Button MainMenuButton;

    [SerializeField]
    protected Text _timeLabel;

    /// <summary>
    /// Shows the time the level took; a failed level shows none.
    /// </summary>
    public void SetLabelsToScores(bool failed)
    {
        _timeLabel.text = failed ? "--:--" : CircuitTimerUI.FormatTime(GameManager.Instance.gameTimer);
    }

    /// <summary>
    /// Puts the menu cursor on a button.
    /// </summary>
    public void SelectButton(Button button)
    {
        button.Select();
    }
}
