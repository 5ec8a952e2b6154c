/*
 * Shows an on-screen direction pad under keyboard-and-mouse control while the controller reports a
 * mouse drag direction, unless an option hides the drag indicator. The pad appears at the mouse
 * position, rotates toward the drag and stretches with move input, and the game cursor is hidden
 * while it shows. Update eases opacity, scale and stretch toward their targets every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class VirtualDPad : MonoBehaviour
{
    [SerializeField]
    private ZenriVik.ControlSchemeSelection _controlScheme;
    [SerializeField]
    private KeyboardAndMouseBreadController _controller;
    [SerializeField]
    private Image _virtualDPadBackground;
    [SerializeField]
    private Image _virtualDPad;
    [SerializeField]
    private CanvasGroup _canvasGroup;
    [SerializeField]
    private RectTransform _baseTransform;
    [SerializeField]
    private RectTransform _dpadBaseTransform;
    [SerializeField]
    private SpriteRenderer _renderer;
    [SerializeField]
    private Animator _stretchAnimator;

    private RectTransform _padTransform;
    private Vector3 _showPosition;
    private bool _isVisible;
    private float _opacity;
    private float _desiredStretchPct;
    private float _stretchPct;

    [SerializeField]
    private float _disabledScale = 1.5f;
    [SerializeField]
    private float _enabledScale = 1f;
    [SerializeField]
    private float _scaleRate = 20f;
    private float _scale = 1f;
    private float _desiredScale = 1f;

    private bool Visible
    {
        get
        {
            return _isVisible;
        }
        set
        {
            // Work happens only on a change of state, so the pad is placed at the mouse once per
            // appearance rather than following it.
            if (_isVisible != value)
            {
                _isVisible = value;
                _opacity = value ? 1f : 0f;
                _desiredScale = value ? _enabledScale : _disabledScale;
                if (_isVisible)
                {
                    _showPosition = Input.mousePosition;
                    GetComponent<RectTransform>().anchoredPosition = _showPosition;
                }
                else
                {
                    _desiredStretchPct = 0f;
                }
                ZenriVik.LTGame.Instance.Cursor.Visible = !value;
            }
        }
    }

    protected void Start()
    {
        Visible = false;
        _padTransform = _virtualDPad.rectTransform;
    }

    protected void Update()
    {
        if ((GameManager.Instance.Playable) &&
            (_controlScheme.ActiveScheme == ZenriVik.ControlSchemes.KeyboardAndMouse))
        {
            Vector2? mouseDelta = _controller.MouseInputDirection;
            bool visible = (mouseDelta.HasValue && !GameManager.Instance.MouseDragIndicatorHiddenByOption);
            if (visible)
            {
                // Vector2.Angle is unsigned (0 to 180), so the sign comes from the vertical
                // component. A drag toward (0, -1) gives -90.
                float angle = Vector2.Angle(mouseDelta.Value, Vector2.right);
                float crossProduct = Vector2.Dot(mouseDelta.Value, Vector2.up);
                angle *= (crossProduct < 0f) ? -1f : 1f;
                Vector3 rotation = _padTransform.localRotation.eulerAngles;
                rotation.z = angle;
                _dpadBaseTransform.localRotation = Quaternion.Euler(rotation);
                _stretchPct = _controller.MoveInputPct;
                // While dragging, current and desired stretch are set to the same value, so the
                // stretch follows input at once. Only the release eases back to zero.
                _desiredStretchPct = _stretchPct;
            }
            else
            {
                _desiredStretchPct = 0f;
            }
            Visible = visible;
        }
        else
        {
            Visible = false;
        }
        // Each frame closes deltaTime times 5 of the remaining gap, about 8% at 60 fps. Mathf.Lerp
        // clamps t to 1, so long frames snap to the target.
        _stretchPct = Mathf.Lerp(_stretchPct, _desiredStretchPct, Time.deltaTime * 5.0f);
        _stretchAnimator.SetFloat("New Float", _stretchPct);
        _canvasGroup.alpha = Mathf.Lerp(_canvasGroup.alpha, _opacity, Time.deltaTime * 10);
        // At the default _scaleRate of 20, scale closes a third of its gap per frame at 60 fps.
        _scale = Mathf.Lerp(_scale, _desiredScale, Time.deltaTime * _scaleRate);
        _baseTransform.localScale = Vector3.one * _scale;
        // The sprite is copied from the SpriteRenderer each frame, so the UI image shows whatever
        // sprite the renderer currently has.
        _virtualDPad.sprite = _renderer.sprite;
    }
}
