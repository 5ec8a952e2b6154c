/*
 * Maps Reveal to the tweener's SlideOut and Conceal to SlideIn; passing immediate sends a zero
 * duration, so the element jumps to its end position.
 */
using UnityEngine;

public class BasicHudElementAnimator : MonoBehaviour
{
    [SerializeField] private SlideUITweener _tweener;

    public void Reveal(bool immediate = false)
    {
        if (immediate)
            _tweener.SlideOut(0f);
        else
            _tweener.SlideOut();
    }

    public void Conceal(bool immediate = false)
    {
        if (immediate)
            _tweener.SlideIn(0f);
        else
            _tweener.SlideIn();
    }
}
