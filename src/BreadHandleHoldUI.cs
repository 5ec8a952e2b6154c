using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hold marker of a corner's handle: shown while the corner can hold, locked while it holds.
/// </summary>
public class BreadHandleHoldUI : MonoBehaviour
{
    public bool IsVisible;
    public bool IsLocked;
    public bool IsHovering;

    [SerializeField]
    private Text _text;

    public string Text
    {
        get { return _text != null ? _text.text : string.Empty; }
        set { if (_text != null) _text.text = value; }
    }
}
