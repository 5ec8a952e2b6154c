/*
 * Holds the inspector-set texts, corner, style and UI references for one bread corner label, and
 * BreadHandlesUI reads its Style to decide whether the label stays active. Start caches the
 * RectTransform and sets the current lock scale to the unlocked scale.
 */
using Holoville.HOTween;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BreadCornerLabel : MonoBehaviour
{
    public string KeyboardText;
    public string GamepadText;
    public string GamepadGrabButton;
    public BreadCorners Corner;
    public BreadHandleHoldUI HoldUI;
    public BreadHandlePivotUI PivotUI;

    public enum Actions
    {
        Free,
        Hold,
        Grab,
    }

    [SerializeField]
    BreadCornerUIStyles _style;
    /// <summary>
    /// Compared against BreadHandlesUI.ActiveStyle: the label shows when the styles match, or when
    /// the active style is SinglePlayer.
    /// </summary>
    public BreadCornerUIStyles Style { get { return _style; } }

    [SerializeField]
    Text _text;

    [SerializeField]
    Image _icon;

    [SerializeField]
    Image _grabIcon;

    [SerializeField]
    Text _grabText;

    [SerializeField]
    Image _lockBorder;

    [SerializeField]
    Button iconButton;

    [SerializeField]
    RectTransform _rectTransform;
    public RectTransform RectTransform { get { return _rectTransform; } }

    [SerializeField]
    EaseType lockScaleCurve;

    [SerializeField]
    EaseType unlockScaleCurve;

    BreadControl.BreadCorner m_corner;
    bool m_locked;

    [SerializeField]
    float _unlockedScale = 1f;

    [SerializeField]
    public float m_currentLockScale = 1f;

    void Start()
    {
        _rectTransform = GetComponent<RectTransform>();
        // Overwrites any value serialized into m_currentLockScale, so each label starts at the
        // unlocked size.
        m_currentLockScale = _unlockedScale;
    }
}
