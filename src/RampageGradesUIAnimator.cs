/*
 * Plays the intro tween collection on request, passing an optional delay through to its Play call.
 */
using UnityEngine;


public class RampageGradesUIAnimator : MonoBehaviour
{
    [ExposedMethod("PlayIntro")]
    public string TestPlayIntro = "Play Intro";

    [SerializeField]
    private UITweenCollection _introTweens;

    public void PlayIntro(float delay = 0.0f)
    {
        _introTweens.Play(delay);
    }
}
