/*
 * Renders a DemolishModeScoring snapshot: the total, the combo base, the multiplier, the combo
 * total and a time bar scaled horizontally by the remaining combo window.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class RampageScoreUI: MonoBehaviour
{
    [SerializeField]
    private  Text _totalScore;

    [SerializeField]
    private  Text _comboBaseScore;

    [SerializeField]
    private  Text _comboMultiplier;

    [SerializeField]
    private  Text _comboTotal;

    [SerializeField]
    private RectTransform _timeBar;

    public void ResetValues()
    {
        _totalScore.text = "0";
        _comboBaseScore.text ="0";
        _comboMultiplier.text = "x1";
        _totalScore.text = "0";
        _timeBar.localScale = Vector3.one;
    }

    /// <summary>
    /// Shows the combo multiplier, as SetValues does.
    /// </summary>
    public int Score
    {
        set { _comboMultiplier.text = "x" + value.ToString(CultureInfo.InvariantCulture); }
    }

    public void SetValues(DemolishModeScoring score)
    {
        // The scale runs from 0 to 1: half the window left gives 0.5 on x.
        _timeBar.localScale = new Vector3(score.CurrentComboTimeoutPercentage,1.0f,1.0f);
        // Invariant culture keeps the output the same across locales.
        _comboTotal.text = score.CurrentComboScore.ToString(CultureInfo.InvariantCulture);
        _comboMultiplier.text = "x"+ score.CurrentMultiplier.ToString(CultureInfo.InvariantCulture);
        _comboBaseScore.text = score.CurrentBaseScore.ToString(CultureInfo.InvariantCulture);
        _totalScore.text = score.CommitedScore.ToString(CultureInfo.InvariantCulture);
    }
}
