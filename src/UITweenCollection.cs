using UnityEngine;

/// <summary>
/// Plays a group of tweeners together, all after the same delay.
/// </summary>
public class UITweenCollection : MonoBehaviour
{
    public UITweener[] Tweens = new UITweener[0];

    public void Play(float delay)
    {
        foreach (var tween in Tweens)
        {
            tween.PlayTween(delay);
        }
    }
}
