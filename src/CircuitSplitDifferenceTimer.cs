/*
 * Shows a signed split difference. Negatives get a minus sign and the minus colour; zero and
 * positives get a plus sign and the plus colour. The magnitude goes through FormatTime, so -1.5
 * shows as "-00:01:500".
 */
using UnityEngine;
using UnityEngine.UI;

public class CircuitSplitDifferenceTimer : CircuitTimerUI
{
    [SerializeField] private Color _plusColour;
    [SerializeField] private Color _minusColour;

    public override float Time
    {
        set {
            if (value < 0)
            {
                ValueText.text = "-" + CircuitTimerUI.FormatTime(value * -1);
                ValueText.color = _minusColour;
            }
            else
            {
                ValueText.text = "+" + CircuitTimerUI.FormatTime(value);
                ValueText.color = _plusColour;
            }
        }
    }
}
