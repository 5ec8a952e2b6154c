using UnityEngine;

/// <summary>
/// A level's intro note, made from the level's prefab: it slides in on Reveal and out on Dismiss.
/// </summary>
public class IntroNoteUI : MonoBehaviour
{
    [SerializeField]
    private SlideUITweener _tweener;

    public void Reveal()
    {
        _tweener.SlideIn();
    }

    public void Dismiss()
    {
        _tweener.SlideOut();
    }
}
