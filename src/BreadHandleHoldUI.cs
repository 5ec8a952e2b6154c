using UnityEngine;

/// <summary>
/// The hold marker of a corner's handle: shown while the corner can hold, locked while it holds.
/// </summary>
public class BreadHandleHoldUI : MonoBehaviour
{
    public bool IsVisible;
    public bool IsLocked;
    public bool IsHovering;
}
