using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The rampage's end screen: the grade, the things smashed and the score.
/// </summary>
public class DemolishModeEndScreenUI : EndScreen
{
    [SerializeField]
    private Text _gradeLabel;
    [SerializeField]
    private Text _smashesLabel;
    [SerializeField]
    private Text _scoreLabel;

    public void SetLabelsToScores(EGrades grade, int smashes, long score)
    {
        _gradeLabel.text = Grades.GetRatingStringRepresentation(grade);
        _smashesLabel.text = smashes.ToString();
        _scoreLabel.text = score.ToString();
    }
}
