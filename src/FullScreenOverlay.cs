/*
 * Fades a full-screen UI Image by tweening Opacity with HOTween and copying it into the image's
 * alpha every Update, in edit mode as well. FadeIn drives Opacity to 1 and FadeOut drives it to 0,
 * each shaped by its curve.
 */
using System;
using Holoville.HOTween;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class FullScreenOverlay : MonoBehaviour
{
    [SerializeField] private Image OverlayImage;

    [SerializeField]
    private AnimationCurve FadeOutCurve = AnimationCurve.Linear(0, 0, 1, 1);

    [SerializeField]
    private AnimationCurve FadeInCurve = AnimationCurve.Linear(0, 0, 1, 1);

    [Range(0, 1)]
    public float Opacity;

    private TweenParms m_fadeOutTween;
    private TweenParms m_fadeInTween;

    public void FadeIn(float duration)
    {
        // Pausing this object's tweens first stops an earlier fade from fighting the new one.
        HOTween.Pause(this);
        HOTween.To(this, duration, m_fadeInTween);
    }

    public void FadeOut(float duration)
    {
        HOTween.Pause(this);
        HOTween.To(this, duration, m_fadeOutTween);
    }

    private void Awake()
    {
        // Built in Awake, so fades need Awake to have run. The time-scale independent update keeps
        // them moving while Time.timeScale is 0.
        m_fadeOutTween = new TweenParms().Prop("Opacity", 0f).Ease(FadeOutCurve).UpdateType(UpdateType.TimeScaleIndependentUpdate);
        m_fadeInTween = new TweenParms().Prop("Opacity", 1f).Ease(FadeInCurve).UpdateType(UpdateType.TimeScaleIndependentUpdate);
    }

    private void Update()
    {
        var color = OverlayImage.color;
        color.a = Opacity;
        OverlayImage.color = color;
    }
}
