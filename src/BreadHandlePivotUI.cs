/*
 * Drives one corner's pivot handle overlay. Property setters record state, raise events and start
 * short HOTween tweens on the public Actual fields. Update copies those animated values to the
 * CanvasGroup alpha and icon color each frame and eases the scale. Visibility and grab ability
 * together pick the target opacity: hidden gives 0, visible and grabbable gives 1, and visible but
 * not grabbable gives 0.5. Grabbing swaps the icon tint between GrabbedTint and DefaultTint.
 */
using Holoville.HOTween;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class BreadHandlePivotUI : MonoBehaviour
{
    public event System.Action<BreadHandlePivotUI> EnableGrab;
    public event System.Action<BreadHandlePivotUI> DisableGrab;
    public event System.Action<BreadHandlePivotUI> Grabbed;
    public event System.Action<BreadHandlePivotUI> Released;
    public event System.Action<BreadHandlePivotUI> Shown;
    public event System.Action<BreadHandlePivotUI> Hidden;

    [SerializeField]
    private Text _text;
    [SerializeField]
    private Image _icon;

    private RectTransform _rectTransform;
    private CanvasGroup _canvasGroup;
    private bool _isGrabbing;
    private Color _desiredIconTint = Color.white;

    private float ScaleRate = 8f;

    /// <summary>
    /// These fields are tweened by name through TweenParms.Prop, so renaming one means updating the
    /// string passed to Prop.
    /// </summary>
    public float ActualOpacity = 1f;
    public Color ActualIconTint = Color.white;
    public float ActualScale = 1f;

    public float GrabbedScale = 0.9f;
    public Color GrabbedTint = Color.white;
    public Color DefaultTint = Color.white;

    public string Text
    {
        get { return _text != null ? _text.text : string.Empty; }
        set { if (_text != null) _text.text = value; }
    }

    public Color IconTint
    {
        get
        {
            return ActualIconTint;
        }
        set
        {
            // Compared with the last requested tint rather than the animated value, so setting the
            // same target again does not restart the 0.1 second tween. The getter returns the
            // current color, which may be partway through a tween.
            if (_desiredIconTint != value)
            {
                _desiredIconTint = value;
                var tweenParms = new TweenParms()
                    .Prop("ActualIconTint", value)
                    .Ease(EaseType.EaseInCubic);
                HOTween.To(this, .1f, tweenParms);
            }
        }
    }

    private bool _isVisible = true;

    public bool Visible
    {
        get { return _isVisible; }
        set
        {
            if (_isVisible != value)
            {
                // The event is chosen before the field changes but raised only after the state and
                // target opacity are set, so handlers see the new state.
                var evnt = value ? Shown : Hidden;
                _isVisible = value;
                Opacity = _isVisible ? (_canGrab ? 1f : .5f) : 0f;
                evnt.SafeInvoke(this);
            }
        }
    }

    public bool Grabbing
    {
        get { return _isGrabbing; }
        set
        {
            if (_isGrabbing != value)
            {
                var evnt = value ? Grabbed : Released;
                IconTint = value ? GrabbedTint : DefaultTint;
                _isGrabbing = value;
                evnt.SafeInvoke(this);
            }
        }
    }

    bool _canGrab = true;

    public bool CanGrab
    {
        get { return _canGrab; }
        set
        {
            if (_canGrab != value)
            {
                var evnt = value ? EnableGrab : DisableGrab;
                _canGrab = value;
                Opacity = _isVisible ? (_canGrab ? 1f : .5f) : 0f;
                evnt.SafeInvoke(this);
            }
        }
    }

    private void Awake()
    {
        gameObject.EnsureComponent(ref _canvasGroup);
        // The overlay is made non-interactive and does not block raycasts, so it does not capture
        // pointer input.
        _canvasGroup.interactable = false;
        _canvasGroup.blocksRaycasts = false;
        _rectTransform = GetComponent<RectTransform>();
    }

    private void Update()
    {
        _canvasGroup.alpha = ActualOpacity;
        _icon.color = ActualIconTint;

        // The handle shrinks to GrabbedScale both while grabbing and when grabbing is not allowed;
        // only a free, grabbable handle targets 1.
        float desiredScale = Grabbing ? GrabbedScale : CanGrab ? 1f : GrabbedScale;
        // Exponential approach: at 60 fps the factor is about 8/60 ≈ 0.13, so moving from 1 toward
        // 0.9 the first frame gives about 0.987.
        ActualScale = Mathf.Lerp(ActualScale, desiredScale, Time.deltaTime * ScaleRate);
        _rectTransform.localScale = Engine.Constants.Vector3.One * ActualScale;
    }

    public float Opacity
    {
        get { return _canvasGroup.alpha; }
        set
        {
            // Starts a new tween on every set, even when the value is unchanged.
            var tweenParms = new TweenParms()
                .Prop("ActualOpacity", value)
                .Ease(EaseType.EaseInCubic);
            HOTween.To(this, .1f, tweenParms);
        }
    }
}
