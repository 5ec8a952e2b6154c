/*
 * Holds the menu overlay references. Show and Hide fade only the background over the given time.
 */
using UnityEngine;

public class MainMenuBackdrop : MonoBehaviour 
{
    public FullScreenOverlay SmearOverlay;
    public SlideUITweener SmearTweener;
    public FullScreenOverlay Background;

    public void Show(float duration)
    {
        Background.FadeIn(duration);
    }

    public void Hide(float duration)
    {
        Background.FadeOut(duration);
    }
}
