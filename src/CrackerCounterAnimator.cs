/*
 * Wraps a SlideUITweener, sliding in over _showDuration and out over _hideDuration. Passing
 * instant uses a zero duration instead.
 */
using UnityEngine;

public class CrackerCounterAnimator : MonoBehaviour
{
    [SerializeField] 
    private SlideUITweener _tweener;

    [SerializeField]
    private float _showDuration;

    [SerializeField]
    private float _hideDuration;

    public void Reveal(bool instant = false)
    {
        _tweener.SlideIn(instant ? 0.0f : _showDuration);
    }

    public void Conceal(bool instant = false)
    {
        _tweener.SlideOut(instant ? 0.0f : _hideDuration);
    }
}
