/*
 * Starts a linear HOTween tween of the graphic's color property toward the target over the
 * duration, updated independently of Unity's time scale.
 */
using UnityEngine;
using UnityEngine.UI;
using Holoville.HOTween;

public class GraphicColorTweener : MonoBehaviour
{
    [SerializeField]
    private Graphic _graphic;

    public void LerpTo(Color color, float duration)
    {
        var tweenParams = new TweenParms()
            .Prop("color", color)
            .Ease(EaseType.Linear)
            .UpdateType(UpdateType.TimeScaleIndependentUpdate);

        HOTween.To(_graphic, duration, tweenParams);
    }
}
