using UnityEngine;

/// <summary>
/// Base of the tweeners that animate a UI element's transform; InitTween puts the element at its
/// start values and PlayTween runs the tween after an optional delay.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public abstract void PlayTween(float delay = 0);

    public abstract void InitTween();
}
