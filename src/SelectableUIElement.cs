using UnityEngine;

/// <summary>
/// A menu element that can be locked and selected: each state shows its own marker object.
/// Target is the object the element stands for.
/// </summary>
public class SelectableUIElement : MonoBehaviour
{
    public GameObject Target;
    public GameObject LockedMarker;
    public GameObject SelectedMarker;

    public bool IsLocked
    {
        set { LockedMarker.SetActive(value); }
    }

    public bool IsSelected
    {
        set { SelectedMarker.SetActive(value); }
    }
}
