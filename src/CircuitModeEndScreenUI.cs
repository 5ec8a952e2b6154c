using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The circuit's end screen: the grade, the race time and the best time it is measured against.
/// </summary>
public class CircuitModeEndScreenUI : EndScreen
{
    [SerializeField]
    private Text _gradeLabel;
    [SerializeField]
    private Text _bestTimeLabel;

    public void SetLabelsToScores(EGrades grade, float time, bool hadBestTime, float oldBestTime)
    {
        _gradeLabel.text = Grades.GetRatingStringRepresentation(grade);
        _timeLabel.text = CircuitTimerUI.FormatTime(time);
        _bestTimeLabel.text = hadBestTime ? CircuitTimerUI.FormatTime(oldBestTime) : "--:--";
    }
}
